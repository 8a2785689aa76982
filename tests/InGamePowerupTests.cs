/*
 * Drives the in-game powerup buttons through the shared GameTest helpers and checks their effects
 * on the score, the survival row countdown and the aim preview line. Each test starts a game with
 * one powerup equipped, uses it, and lets it run out or checks its result. The first two tests
 * then press the spent button again and expect a buy menu; the first and third buy with gems and
 * check that the booster restarts or that the new aim applies.
 */
using UnityEngine;
using Xunit;

public class InGamePowerupTests : GameTest
{
	/// <summary>
	/// Paints the ball at (row, col) and its right neighbour purple, makes the loaded ball purple
	/// and fires at the first, so one shot pops matching balls whose score the caller checks.
	/// </summary>
	static void Burst(int row, int col)
	{
		Paint(PaintColor.Purple, row, col, row, col + 1);
		Waiting().SetColor(PaintColor.Purple);
		Fire(Ball(row, col).transform.position);
	}

	[Fact]
	public void ScoreBoosterDoublesPointsForTwentySecondsThenIsBoughtAgain()
	{
		StartGame(GameType.Classic, GameDifficulty.Easy, 1, false, PowerupType.ScoreSmall);
		// Starting from 100 gems makes each purchase readable: 100 down to 70 means the buy costs
		// 30.
		GemManager.instance.SetGems(100);
		Click("UI/2x Score");
		CircleTimer outline = GameObject.Find("UI/Booster Timer").GetComponent<CircleTimer>();
		Assert.True(outline.isAnimating);
		Burst(6, 0);
		Assert.Equal(60, ScoreManager.instance.GetScore());
		// Together with the time the burst took, this outlasts the booster, so the outline has
		// stopped and the next burst is scored without it.
		Wait(19);
		Assert.False(outline.isAnimating);
		Burst(6, 4);
		Assert.Equal(60 + 60, ScoreManager.instance.GetScore());
		// A used booster's button no longer starts it; it pauses play and opens the buy menu
		// instead.
		Click("UI/2x Score");
		Wait(1);
		Assert.True(MenuOpen("Menus/Buy Booster"));
		Assert.Equal(GameState.Paused, PlayState);
		Click("Menus/Buy Booster/Buy");
		Wait(1);
		Assert.Equal(70, GemManager.instance.GetGems());
		Assert.Equal(GameState.Playing, PlayState);
		Click("UI/2x Score");
		Assert.True(outline.isAnimating);
	}

	[Fact]
	public void HoldTheClockStopsTheRowCountdownForFifteenSeconds()
	{
		StartGame(GameType.Survival, GameDifficulty.Easy, 1, false, PowerupType.TimeSmall);
		Wait(1);
		Click("UI/Timer Small");
		Assert.True(Printed("Achievement unlocked: ACHIEVEMENT_ID_EARN_2_MINUTES_OF_BONUS"));
		// The row countdown reads 28 right after use and still 28 ten seconds later, while the
		// booster's own timer reads 11; ten seconds after that the countdown has moved on to 24.
		Assert.Equal("28", LabelText("UI/Shots/Row Seconds"));
		Wait(10);
		Assert.Equal("28", LabelText("UI/Shots/Row Seconds"));
		Assert.Equal("11", LabelText("UI/Shots/Timer/Seconds"));
		Wait(10);
		Assert.Equal("24", LabelText("UI/Shots/Row Seconds"));
		Click("UI/Timer Small");
		Wait(1);
		Assert.True(MenuOpen("Menus/Buy Time"));
	}

	[Fact]
	public void WallAimBoughtInGameDrawsTheBounce()
	{
		StartGame(GameType.Puzzle);
		GemManager.instance.SetGems(100);
		LineRenderer line = PaintballLauncher.instance.previewLine;
		// The aim point is given in world space and converted to screen pixels, which Engine.Press
		// expects.
		Vector3 aim = Camera.main.WorldToScreenPoint(new Vector3(0, -6, 0));
		Engine.Press(aim.x, aim.y);
		Wait(0.1f);
		Assert.True(line.enabled);
		// Two points means a straight preview with no bounce.
		Assert.Equal(2, line.positionCount);
		Engine.Release(aim.x, 0);
		Wait(0.1f);
		Click("UI/Wall Aim");
		Wait(1);
		Click("Menus/Buy Wall Aim/Buy");
		Wait(1);
		Assert.Equal(70, GemManager.instance.GetGems());
		Assert.False(GameObject.Find("UI/Wall Aim").GetComponent<UIButton>().isEnabled);
		Engine.Press(aim.x, aim.y);
		Wait(0.1f);
		// With wall aim bought, the preview gains a third point where it bounces off the wall; the
		// x values are compared to three decimal places.
		Assert.Equal(3, line.positionCount);
		Assert.Equal(-0.1375f, line.GetPosition(1).x, 3);
		Assert.Equal(3.3f, line.GetPosition(2).x, 3);
	}
}
