/*
 * Walks the menu scenes through GameTest's helpers: first launch, scene transitions with banner
 * and interstitial ad counts, panel history and the back key, puzzle stage pages, saved mutes,
 * tips pages, menu tutorials and connection attempts at launch. Most tests begin with ToMainMenu,
 * ToPowerups or Launch. They check state through widget alpha, scale and active flags, PlayerPrefs
 * values and lines the engine printed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void FirstLaunchAnimatesThenStartsPuzzleOneWithGemsAndBombs()
	{
		// Early in the splash its texture is "Splash 4"; four seconds later a first launch has
		// gone straight into puzzle 1 with 100 gems and 3 bombs.
		Wait(0.2f);
		Assert.Equal("Splash 4", Get<UITexture>("Splash").mainTexture.name);
		Wait(4);
		Assert.Equal("InGame", Application.loadedLevelName);
		Assert.Equal(GameType.Puzzle, GameInfo.instance.gameType);
		Assert.Equal(1, GameInfo.instance.puzzleLevel);
		Assert.Equal(100, Gems);
		Assert.Equal(3, BombManager.instance.GetBombs());
		Assert.True(Printed("Google Play: connecting") && Printed("Interstitial publisher key set"));
	}

	[Fact]
	public void PlayFadesThroughTheEmptySceneAndLeavingAClassicGameShowsAnAd()
	{
		ToPowerups(100, "UI/Main/Classic", "UI/Difficulty/Easy");
		Assert.Equal(1, Count("Banner shown"));
		Click("UI/Powerups/Play");
		// By 0.45 s the transition panel is fully opaque, hiding the scene change behind it.
		Wait(0.45f);
		Assert.Equal(1, Get<UIPanel>("Transition Panel").alpha);
		List<string> scenes = new List<string> { Application.loadedLevelName };
		// Steps 180 frames and records each scene change, so the test sees that the game is
		// reached through an empty scene.
		for (int i = 0; i < 180; i++, Engine.Step())
			if (scenes.Last() != Application.loadedLevelName)
				scenes.Add(Application.loadedLevelName);
		Assert.Equal(new[] { "Main Menu", "Empty Scene", "InGame" }, scenes);
		// Entering the game removes the banner without an interstitial; leaving through the pause
		// menu shows both an interstitial and a second banner.
		Assert.True(Printed("Banner removed: 1"));
		Assert.Equal(0, Get<UIPanel>("Transition Panel").alpha);
		Assert.False(Printed("Interstitial shown"));
		Go("UI/Pause", "Menus/Pause/Main Menu");
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.True(Printed("Interstitial shown"));
		Assert.Equal(2, Count("Banner shown"));
		SceneManager.instance.TransitionToScene("Main Menu");
		Wait(3);
		Assert.Equal(3, Count("Banner shown"));
	}

	[Fact]
	public void InterstitialOnTheFirstAndFourthPuzzleStart()
	{
		ToPowerups(100, "UI/Main/Puzzles", "UI/Puzzles/Stage 1");
		List<int> ads = new List<int>();
		// Starts stage 1 four times with a retry between; the running interstitial counts 1, 1, 1,
		// 2 show ads only on the first and fourth starts.
		for (int i = 0; i < 4; i++)
		{
			Click("UI/Powerups/Play");
			Wait(3);
			ads.Add(Count("Interstitial shown"));
			Go("UI/Pause", "Menus/Pause/Retry");
		}
		Assert.Equal(new[] { 1, 1, 1, 2 }, ads);
	}

	[Fact]
	public void MenusOpenWithTheirTransitionsAndTitles()
	{
		ToMainMenu();
		Go("UI/Main/Settings");
		// Opening Settings scales it to full size, dims the main panel to 0.3 and swaps which
		// title is visible.
		Assert.Equal(Vector3.one, Get("UI/Settings").transform.localScale);
		Assert.Equal(0.3f, Get<UIWidget>("UI/Main").alpha, 3);
		Assert.Equal(1, Get<UISprite>("UI/Settings/Title").alpha);
		Assert.Equal(0, Get<UISprite>("UI/Main/Title").alpha);
		// Going back from Settings and then into Tips leaves both earlier panels inactive and Tips
		// at the origin.
		Go("UI/Settings/Offset/Back", "UI/Main/Tips");
		Assert.False(Get("UI/Settings").activeSelf);
		Assert.False(Get("UI/Main").activeSelf);
		Assert.Equal(Vector3.zero, Get("UI/Tips").transform.localPosition);
		// Leaving Tips restores the main panel and its title to full alpha before Leaderboards is
		// pressed.
		Go("UI/Tips/More", "UI/Tips/Back", "UI/Main/Leaderboards");
		Assert.Equal(1, Get<UIWidget>("UI/Main").alpha);
		Assert.Equal(1, Get<UISprite>("UI/Main/Title").alpha);
		Assert.True(Printed("Open URL: http://www.studio.example") && Printed("Leaderboards shown"));
	}

	[Fact]
	public void BackWalksTheHistoryThenTheBackKeyOpensQuit()
	{
		ToMainMenu();
		// Back on the powerup menu returns to difficulty; the back key then steps back to the main
		// panel, and pressed there it opens the quit dialog.
		Go("UI/Main/Classic", "UI/Difficulty/Easy", "UI/Powerups/Back");
		Assert.True(Get("UI/Difficulty").activeSelf);
		Assert.False(Get("UI/Powerups").activeSelf);
		BackKey();
		Assert.True(Get("UI/Main").activeSelf);
		Assert.False(Get("UI/Difficulty").activeSelf);
		BackKey();
		Assert.Equal(Vector3.one, Get("UI/Quit").transform.localScale);
		Go("UI/Quit/No");
		Assert.False(Get("UI/Quit").activeSelf);
		// After the quit dialog is dismissed, the back key opens it again and Yes quits.
		BackKey();
		Go("UI/Quit/Yes");
		Assert.True(Printed("Application quit"));
	}

	[Fact]
	public void ChoosingAModeDifficultyOrLevelOpensThePowerupMenu()
	{
		ToPowerups(100, "UI/Main/Survival", "UI/Difficulty/Hard");
		Assert.Equal(GameType.Survival, GameInfo.instance.gameType);
		Assert.Equal(GameDifficulty.Hard, GameInfo.instance.gameDifficulty);
		// The Small Boost toggle shows a variant per game type: Survival here, Puzzle after
		// switching to a puzzle stage.
		Assert.True(Get("UI/Powerups/Small Boost/Survival").activeSelf);
		Go("UI/Powerups/Back", "UI/Difficulty/Back", "UI/Main/Puzzles", "UI/Puzzles/Stage 1");
		Assert.Equal(GameType.Puzzle, GameInfo.instance.gameType);
		Assert.Equal(1, GameInfo.instance.puzzleLevel);
		Assert.True(Get("UI/Powerups").activeSelf);
		Assert.True(Get("UI/Powerups/Small Boost/Puzzle").activeSelf);
		Assert.False(Get("UI/Powerups/Small Boost/Survival").activeSelf);
	}

	[Fact]
	public void PuzzleStagesShowLocksTheNewlyUnlockedOneAndPages()
	{
		// With Stage 2 Unlocked set to 0, opening the puzzle list shows stage 2 without a lock,
		// plays the unlock sound once and stores 0 under Stage 2 Opened.
		PlayerPrefs.SetInt("Stage 2 Unlocked", 0);
		ToMainMenu();
		Go("UI/Main/Puzzles");
		Wait(1);
		Assert.False(Get("UI/Puzzles/Stage 1/Lock").activeSelf);
		Assert.False(Get("UI/Puzzles/Stage 2/Lock").activeSelf);
		Assert.True(Get("UI/Puzzles/Stage 3/Lock").activeSelf);
		Assert.Equal(1, Count("Sound: New Puzzle Level Unlocked"));
		Assert.Equal(0, PlayerPrefs.GetInt("Stage 2 Opened", 1));
		// Clicking the locked stage 3 does not open the powerup menu.
		Commands.Run("click UI/Puzzles/Stage 3");
		Wait(1);
		Assert.False(Get("UI/Powerups").activeSelf);
		// Three Next presses reach the last page, where the 25th slot is level 100 and Next is
		// disabled; Previous gives 75, so each page holds 25 levels.
		Go("UI/Puzzles/Next", "UI/Puzzles/Next", "UI/Puzzles/Next");
		Assert.Equal(100, Get<ChooseLevel>("UI/Puzzles/Stage 25").level);
		Assert.False(Get<UIButton>("UI/Puzzles/Next").isEnabled);
		Go("UI/Puzzles/Previous");
		Assert.Equal(75, Get<ChooseLevel>("UI/Puzzles/Stage 25").level);
		Assert.True(Get<UIButton>("UI/Puzzles/Next").isEnabled);
	}

	[Fact]
	public void MutesAreSavedAndAppliedAtTheNextStart()
	{
		// Launch takes a PlayerPrefs fragment; here both tutorials are marked done so the settings
		// can be reached.
		Launch("\"Tutorial Puzzle\":1,\"Tutorial Main Menu\":1");
		Wait(3);
		Go("UI/Main/Settings", "UI/Settings/Offset/Music", "UI/Settings/Offset/Sound");
		Assert.True(Printed("Music volume: 0") && Printed("SFX volume: 0"));
		// The relaunch, with no prefs given, applies the saved mutes at start, before the menu
		// appears.
		Launch(null);
		Assert.True(Printed("Music volume: 0") && Printed("SFX volume: 0"));
		Wait(3);
		Go("UI/Main/Settings");
		Assert.False(Get<UIToggle>("UI/Settings/Offset/Music").value);
		// Unmuting music prints volume 1 and stores Music Mute as 0.
		Go("UI/Settings/Offset/Music");
		Assert.True(Printed("Music volume: 1"));
		Assert.Equal(0, PlayerPrefs.GetInt("Music Mute"));
	}

	/// <summary>
	/// Returns the name of the one fully opaque tip; Single throws if none or several are, failing
	/// the test.
	/// </summary>
	static string Tip() { return Engine.SceneObjects.Single(g => g.name.StartsWith("Tip ") && g.GetComponent<UITexture>().alpha == 1).name; }

	[Fact]
	public void TipsPageByNextPreviousAndTabsAndOpenTheLink()
	{
		ToMainMenu();
		Go("UI/Main/Tips");
		Assert.Equal("Tip 1", Tip());
		Assert.False(Get<UIButton>("UI/Tips/Previous").isEnabled);
		Go("UI/Tips/Next");
		Assert.Equal("Tip 2", Tip());
		// A tab jumps straight to its tip; on the last one Next is disabled, and Previous goes
		// back to Tip 3.
		Go("UI/Tips/Tab 4");
		Assert.Equal("Tip 4", Tip());
		Assert.False(Get<UIButton>("UI/Tips/Next").isEnabled);
		Go("UI/Tips/Previous", "UI/Tips/Link");
		Assert.Equal("Tip 3", Tip());
		Assert.True(Get<UIButton>("UI/Tips/Next").isEnabled);
		Assert.True(Printed("Open URL: http://www.gamestudio.example"));
	}

	[Fact]
	public void MenuTutorialsTapThroughAndAreSavedOnce()
	{
		// This main menu opens with its tutorial running, as the following clicks show.
		ToMainMenu(100, false);
		Go("Tutorial/Main 1", "Tutorial/Main 2");
		// Before the third panel is tapped its hint is not yet at full alpha and the tutorial
		// counts as in progress.
		Assert.NotEqual(1, Get<UIWidget>("Tutorial/Main 3/Hint").alpha);
		Assert.True(TutorialManager.instance.tutorialInProgress);
		Go("Tutorial/Main 3");
		Assert.False(Get("Tutorial/Main 3").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial Main Menu"));
		// The stage 1 tutorial is saved under its own key, so a second visit to stage 1 does not
		// show it.
		Go("UI/Main/Puzzles", "UI/Puzzles/Stage 1", "Tutorial/Puzzle 1", "Tutorial/Puzzle 2");
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial Main Menu Puzzle"));
		Go("UI/Powerups/Back", "UI/Puzzles/Stage 1");
		Assert.False(Get("Tutorial/Puzzle 1").activeSelf);
		Assert.False(TutorialManager.instance.tutorialInProgress);
	}

	[Fact]
	public void PlatformDependentObjectsKeepOnlyAndroidOnes()
	{
		ToMainMenu();
		Assert.True(Get("UI/Main/Leaderboards").activeSelf);
		Assert.False(Get("UI/Main/Badge").activeSelf);
	}

	[Fact]
	public void GooglePlayConnectAttemptsStopAfterThree()
	{
		// With two attempts already stored, this launch connects once more and stores 3; the next
		// launch does not try.
		Launch("\"Google Play Authorization Attempts\":2");
		Wait(1);
		Assert.True(Printed("Google Play: connecting"));
		Assert.Equal(3, PlayerPrefs.GetInt("Google Play Authorization Attempts"));
		Launch(null);
		Wait(1);
		Assert.False(Printed("Google Play: connecting"));
	}
}
