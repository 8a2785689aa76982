/*
 * Plays Classic mode through the shared GameTest steps: each test starts a game, recolours cells,
 * fires at ball positions, then checks labels, score, game state and saved prefs. The tests rely
 * on board sizes per difficulty: seven rows of twelve on Easy, ten on Hard.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ClassicTests : GameTest
{
	/// <summary>
	/// Once the whole board bursts, balls of colours the Easy board lacks, each fired at the lowest
	/// one, hang in a chain down to the bottom.
	/// </summary>
	[Fact]
	public void EasyGameScoresWarnsOfDangerAndEndsWhenThePaintReachesTheBottom()
	{
		StartGame(GameType.Classic);
		Assert.Equal(7 * 12, Stuck().Count);
		Assert.Equal("12", LabelText("UI/Shots"));
		Paint(PaintColor.Purple);
		Waiting().SetColor(PaintColor.Purple);
		// The whole board is purple, so this one shot bursts it all.
		Fire(Ball(6, 0).transform.position);
		Assert.Equal("11", LabelText("UI/Shots"));
		Assert.Equal(850, ScoreManager.instance.GetScore());
		bool warned = false;
		// Forty shots cap the loop, so a missing loss fails the assertions instead of running on.
		for (int i = 0; i < 40 && PlayState != GameState.Losing; i++)
		{
			if (PlayState == GameState.Paused)
			{
				warned = true;
				Assert.True(MenuOpen("Menus/Danger"));
				Assert.Equal(1, PlayerPrefs.GetInt("Danger Classic"));
				Click("Menus/Danger/OK");
				Fire(new Vector3(3.2f, -4.5f, 0));
				Assert.True(GameObject.Find("UI/Texts/Danger").activeSelf);
			}
			// Alternating colours keep consecutive shots from matching; DefaultIfEmpty aims at the
			// origin while the board is empty.
			Waiting().SetColor(i % 2 == 0 ? PaintColor.Yellow : PaintColor.Aqua);
			Fire(Stuck().Select(b => b.transform.position).OrderBy(p => p.y).DefaultIfEmpty(Vector3.zero).First());
		}
		Assert.True(warned);
		Assert.Equal(GameState.Losing, PlayState);
		Until(() => MenuOpen("Menus/Game Over"));
		Assert.Equal("850", LabelText("Menus/Game Over/Score"));
		Assert.Equal(850, PlayerPrefs.GetFloat("High Score Classic"));
	}

	[Fact]
	public void OutOfShotsTheShotsRefillAndARowComesIn()
	{
		StartGame(GameType.Classic, GameDifficulty.Hard);
		Assert.Equal(10 * 12, Stuck().Count);
		Paintball top = Ball(0, 0);
		for (int i = 0; i < 4; i++)
			Fire(new Vector3(0.3f + i * 0.9f, 0, 0));
		Assert.Equal("4", LabelText("UI/Shots"));
		// The incoming row pushed the old top row down one and anchored twelve new balls in row 0.
		Assert.Equal(1, Row(top));
		Assert.False(top.isAnchored);
		Assert.Equal(12, Stuck().Count(b => Row(b) == 0 && b.isAnchored));
	}

	[Fact]
	public void ScoreGrowsWithDifficultyAndStreak()
	{
		StartGame(GameType.Classic, GameDifficulty.Medium);
		Paint(PaintColor.Blue, 7, 1, 7, 2, 7, 8, 7, 9);
		for (int i = 0; i < 2; i++)
		{
			Waiting().SetColor(PaintColor.Blue);
			// Shots land at (7,1) then (7,8), each making a three-ball blue group.
			Fire(Ball(7, 1 + 7 * i).transform.position);
		}
		// Three balls at 10 points, times 1.25 on Medium; the second burst is doubled by the streak.
		Assert.Equal(37 + 74, ScoreManager.instance.GetScore());
		Assert.Equal("x2", LabelText("UI/Streak"));
	}
}
