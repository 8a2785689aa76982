/*
 * Pauses and resumes one classic game with the pause button, the escape key and the pause menu,
 * then retries.
 */
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
	[Fact]
	public void PauseButtonAndBackKeyStopAndResumeAndRetryGoesBackToChoosePowerups()
	{
		StartGame(GameType.Classic);
		Click("UI/Bomb");
		Wait(1);
		// Escape pressed while the bomb buy menu is open keeps the game paused and the menu open.
		Commands.Run("key escape");
		Wait(1);
		Assert.Equal(GameState.Paused, PlayState);
		Assert.True(MenuOpen("Menus/Buy Bombs"));
		Click("Menus/Buy Bombs/No");
		Wait(1);
		Click("UI/Pause");
		Wait(1);
		Assert.Equal(GameState.Paused, PlayState);
		// Pausing sets the time scale to 0; escape resumes to 1, and a second escape pauses again.
		Assert.Equal(0, Time.timeScale);
		Assert.True(MenuOpen("Menus/Pause"));
		Commands.Run("key escape");
		Wait(1);
		Assert.Equal(GameState.Playing, PlayState);
		Assert.Equal(1, Time.timeScale);
		Assert.False(MenuOpen("Menus/Pause"));
		Commands.Run("key escape");
		Wait(1);
		Assert.True(MenuOpen("Menus/Pause"));
		Click("Menus/Pause/Resume");
		Wait(1);
		Assert.Equal(GameState.Playing, PlayState);
		Click("UI/Pause");
		Wait(1);
		// Retry loads the main menu with the game type kept and the time scale back at 1.
		Click("Menus/Pause/Retry");
		Until(() => Application.loadedLevelName == "Main Menu");
		Assert.Equal(GameType.Classic, GameInfo.instance.gameType);
		Assert.Equal(1, Time.timeScale);
	}
}
