/*
 * Checks the survival clock, the row that arrives every 30 seconds, the level score that shortens
 * that wait, and the time shown at game over.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SurvivalTests : GameTest
{
	[Fact]
	public void ClockRunsARowComesEveryThirtySecondsAndTheGameOverMenuShowsTheTime()
	{
		// With a stored best time of 2, the Best Time label is showing after 2.5 s.
		PlayerPrefs.SetFloat("High Score Survival", 2);
		StartGame(GameType.Survival);
		Assert.Equal("", LabelText("UI/Shots"));
		Wait(2.5f);
		Assert.True(GameObject.Find("UI/Texts/Best Time").activeSelf);
		// At 29.5 s the countdown reads 00 with 7 rows; a second later an eighth row is in, the
		// countdown restarts at 29 and the clock reads 30. Game over then shows 00:30 and saves a
		// best of about 30.
		Wait(27);
		Assert.Equal(7 * 12, Stuck().Count);
		Assert.Equal("00", LabelText("UI/Shots/Row Seconds"));
		Wait(1);
		Assert.Equal(8 * 12, Stuck().Count);
		Assert.Equal("29", LabelText("UI/Shots/Row Seconds"));
		Assert.Equal("30", LabelText("UI/Shots/Timer/Seconds"));
		GameManager.instance.GameOver(false);
		Until(() => MenuOpen("Menus/Game Over Survival"));
		Assert.StartsWith("00:30:", LabelText("Menus/Game Over Survival/Time"));
		Assert.InRange(PlayerPrefs.GetFloat("High Score Survival"), 30, 31);
	}

	[Fact]
	public void PassingALevelScoreShowsTheLabelAndBringsRowsFiveSecondsSooner()
	{
		StartGame(GameType.Survival, GameDifficulty.Hard);
		// One shot into an all-blue board clears it, scores over 1000 and shows Next Level; the
		// next row then comes with a 25-second countdown.
		Paint(PaintColor.Blue);
		Waiting().SetColor(PaintColor.Blue);
		Fire(Ball(9, 5).transform.position);
		Assert.Empty(Stuck());
		Assert.True(ScoreManager.instance.GetScore() > 1000);
		Assert.True(GameObject.Find("UI/Next Level").activeSelf);
		Until(() => Stuck().Count > 0, 30);
		Assert.InRange(ShotCounter.instance.GetShownTime(), 25, 25.1f);
	}
}
