/*
 * Plays puzzle levels end to end: loading level data, the win and final-win menus with their gem
 * rewards and unlocks, the continue menu when shots run out, the low-shot warnings, and a broken
 * or missing level file. Shots are read from the "UI/Shots" label, where a shot powerup shows as a
 * second, added number. Tests that change PlayerPrefs or Resources.root do so before StartGame,
 * and the last restores the root afterwards.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests : GameTest
{
	[Fact]
	public void LevelLoadsAndClearingItPaysGemsUnlocksTheNextStageAndGoesOn()
	{
		StartGame(GameType.Puzzle, GameDifficulty.None, 1, false, PowerupType.ShotLarge);
		// Level 1 gives 40 shots plus 25 from ShotLarge, star scores of 1050, 2100 and 3150, and a
		// 120-ball board whose corner balls have fixed colours.
		Assert.Equal("40 + 25", LabelText("UI/Shots"));
		Assert.Equal(new[] { 1050, 2100, 3150 }, new[] { GameManager.instance.star1Score, GameManager.instance.star2Score, GameManager.instance.star3Score });
		Assert.Equal(120, Stuck().Count);
		Assert.Equal(PaintColor.Orange, Ball(0, 0).color);
		Assert.Equal(PaintColor.Blue, Ball(9, 11).color);
		ClearBoard();
		// Clearing the board took three shots from the level's own count, leaving the 25 extra
		// intact.
		Assert.Equal("37 + 25", LabelText("UI/Shots"));
		Until(() => MenuOpen("Menus/Win"));
		Assert.Equal("+3 Gems", LabelText("Menus/Win/Earned"));
		Assert.Equal(3, GemManager.instance.GetGems());
		// The -1 default shows the win wrote Stage 2 Unlocked, with the value 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Stage 2 Unlocked", -1));
		Assert.True(Printed("Achievement unlocked: ACHIEVEMENT_ID_PUZZLE_1"));
		Assert.True(Printed("Achievement unlocked: ACHIEVEMENT_ID_PUZZLE_GEMS"));
		Click("Menus/Win/Next");
		Until(() => Application.loadedLevelName == "Main Menu");
		Assert.Equal(2, GameInfo.instance.puzzleLevel);
	}

	[Fact]
	public void TheLastLevelWonAgainPaysOneGemAndHasNoNextButton()
	{
		// With these prefs set, winning level 100 pays 1 gem, opens Win Final instead of Win and
		// writes no Stage 101 key.
		PlayerPrefs.SetInt("Stage 100 Complete", 0);
		PlayerPrefs.SetInt("Danger Puzzle", 1);
		StartGame(GameType.Puzzle, GameDifficulty.None, 100);
		Assert.Equal("15", LabelText("UI/Shots"));
		ClearBoard();
		Until(() => MenuOpen("Menus/Win Final"));
		Assert.False(MenuOpen("Menus/Win"));
		Assert.Equal("+1 Gems", LabelText("Menus/Win Final/Earned"));
		Assert.Equal(1, GemManager.instance.GetGems());
		Assert.Equal(-1, PlayerPrefs.GetInt("Stage 101 Unlocked", -1));
		Assert.False(Printed("ACHIEVEMENT_ID_PUZZLE_GEMS"));
	}

	/// <summary>
	/// Leaves one shot and fires away from the matching balls, so the shots run out and the
	/// continue menu opens.
	/// </summary>
	static void LastShot()
	{
		ShotCounter.instance.SetShotsRemaining(1);
		Fire(new Vector3(1.6f, 0, 0));
		Until(() => MenuOpen("Menus/Continue"));
	}

	[Fact]
	public void OutOfShotsContinuesForGemsOrAnAdElseTheLevelFails()
	{
		StartGame(GameType.Puzzle);
		GemManager.instance.SetGems(40);
		LastShot();
		// Continuing with gems costs 30 (40 to 10) and gives 50 shots; the ad later gives 25, and
		// with 10 gems the third try shows the notice and then the failed menu.
		Click("Menus/Continue/Gems");
		Assert.Equal(10, GemManager.instance.GetGems());
		Assert.Equal("50", LabelText("UI/Shots"));
		Assert.Equal(GameState.Playing, PlayState);
		LastShot();
		Click("Menus/Continue/Ad");
		Wait(2);
		Assert.True(Printed("Rewarded interstitial closed"));
		Assert.Equal("25", LabelText("UI/Shots"));
		Assert.Equal(GameState.Playing, PlayState);
		LastShot();
		Click("Menus/Continue/Gems");
		Wait(1);
		Assert.True(MenuOpen("Menus/Not Enough Gems"));
		Until(() => MenuOpen("Menus/Failed"));
		Click("Menus/Failed/Main Menu");
		Until(() => Application.loadedLevelName == "Main Menu");
		// Leaving a failed level resets the game type to None.
		Assert.Equal(GameType.None, GameInfo.instance.gameType);
	}

	[Fact]
	public void TenShotsLeftWarnOnceAndTheCountTurnsYellowThenRed()
	{
		StartGame(GameType.Puzzle);
		// Firing from 11 shots to 10 opens the warning once, saves its flag and turns the label
		// yellow; from 6 to 5 it turns red. Colours are compared as strings.
		ShotCounter.instance.SetShotsRemaining(11);
		Fire(new Vector3(1.6f, 0, 0));
		Assert.True(MenuOpen("Menus/Danger Puzzle"));
		Assert.Equal(1, PlayerPrefs.GetInt("Danger Puzzle"));
		Assert.Equal(Color.yellow.ToString(), GameObject.Find("UI/Shots").GetComponent<UILabel>().color.ToString());
		Click("Menus/Danger Puzzle/OK");
		ShotCounter.instance.SetShotsRemaining(6);
		Fire(new Vector3(1.6f, 0, 0));
		Assert.Equal(Color.red.ToString(), GameObject.Find("UI/Shots").GetComponent<UILabel>().color.ToString());
	}

	/// <summary>
	/// The levels are read from a copy of the Resources folder holding only level 1, with its header
	/// spoiled.
	/// </summary>
	[Fact]
	public void ABadHeaderOrAMissingLevelLeavesTheBoardEmpty()
	{
		// The copy is level 1 with its first character replaced by "X"; finally restores the root
		// and deletes the copy whatever the assertions do.
		string root = Resources.root, copy = Path.Combine(Path.GetTempPath(), "levels-" + System.Guid.NewGuid());
		Directory.CreateDirectory(Path.Combine(copy, "Levels"));
		File.WriteAllText(Path.Combine(copy, "Levels/Level1.bytes"), "X" + File.ReadAllText(Path.Combine(root, "Levels/Level1.bytes")).Substring(1));
		Resources.root = copy;
		try
		{
			StartGame(GameType.Puzzle);
			// A bad header prints an error and leaves an empty board with 0 shots.
			Assert.True(Printed("Error: Authoring GUID is incorrect"));
			Assert.Empty(Stuck());
			Assert.Equal(0, ShotCounter.instance.GetShotsRemaining());
			// Later output is read from this index on, so only lines from loading level 2, which
			// the copy lacks, are checked.
			int printed = Engine.Printed.Count;
			PaintballManager first = PaintballManager.instance;
			GameInfo.instance.puzzleLevel = 2;
			SceneManager.instance.TransitionToScene("InGame");
			// Waiting for a new PaintballManager makes sure the reloaded scene is the one being
			// checked.
			Until(() => PaintballManager.instance != first && PlayState == GameState.Playing);
			Assert.Equal("InGame", Application.loadedLevelName);
			Assert.DoesNotContain(Engine.Printed.Skip(printed), line => line.Contains("Level"));
			Assert.Empty(Stuck());
		}
		finally
		{
			Resources.root = root;
			Directory.Delete(copy, true);
		}
	}
}
