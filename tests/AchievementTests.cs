/*
 * A Classic game over must submit the saved best of 500 to the Classic board, and the game-over
 * Leaderboard button must show it.
 */
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
	[Fact]
	public void ClassicGameOverSubmitsTheBestScoreAndTheButtonShowsTheLeaderboard()
	{
		PlayerPrefs.SetFloat("High Score Classic", 500);
		StartGame(GameType.Classic);
		GameManager.instance.GameOver(false);
		Until(() => MenuOpen("Menus/Game Over"));
		Assert.True(Printed("Score submitted: LEADERBOARD_ID_CLASSIC_HIGH_SCORE 500"));
		Click("Menus/Game Over/Leaderboard");
		Assert.True(Printed("Leaderboard shown: LEADERBOARD_ID_CLASSIC"));
	}
}
