using UnityEngine;
using Xunit;

public class InGameTutorialTests : GameTest
{
	/// <summary>
	/// Taps through the tutorial panels shown in turn; play goes on after the last with its flag saved.
	/// </summary>
	static void TapThrough(string flag, params string[] panels)
	{
		foreach (string panel in panels)
		{
			Assert.Equal(GameState.Tutorial, PlayState);
			Click("Tutorial/" + panel);
			Wait(1);
		}
		Assert.Equal(GameState.Playing, PlayState);
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial " + flag));
	}

	[Fact]
	public void ClassicTutorialsTeachTheFirstGameTheBoosterAndTheNextRow()
	{
		StartGame(GameType.Classic, GameDifficulty.Hard, 1, true);
		TapThrough("Classic", "Classic 1", "Classic 2", "Classic 3");
		Click("UI/2x Score");
		TapThrough("ClassicBoost", "Classic Boost");
		for (int i = 0; i < 4; i++)
			Fire(new Vector3(1.6f, 0, 0));
		TapThrough("ClassicNextRow", "Classic Next Row");
	}

	[Fact]
	public void SurvivalTutorialsTeachTheFirstGameTheClockAndTheNextLevel()
	{
		StartGame(GameType.Survival, GameDifficulty.Hard, 1, true);
		TapThrough("Survival", "Survival 1", "Survival 2");
		Click("UI/Timer Small");
		TapThrough("SurvivalBoost", "Survival Boost");
		Paint(PaintColor.Blue);
		Waiting().SetColor(PaintColor.Blue);
		Fire(Ball(9, 5).transform.position);
		Until(() => PlayState == GameState.Tutorial);
		TapThrough("SurvivalNextLevel", "Survival Next Level");
	}

	/// <summary>
	/// A first launch: tap, fire a burst (it carries the tutorial through two timed panels), swap twice, tap.
	/// </summary>
	[Fact]
	public void FirstLaunchPuzzleTutorialTeachesFiringAndSwapping()
	{
		Until(() => Application.loadedLevelName == "InGame" && PlayState == GameState.Tutorial);
		Click("Tutorial/Puzzle 1");
		Wait(1);
		Assert.True(GameObject.Find("Tutorial/Puzzle 2/Aim Here").GetComponent<UIWidget>().alpha < 1);
		FireMatch();
		Until(() => GameObject.Find("Tutorial/Puzzle 5") != null);
		Swap();
		Wait(1);
		Swap();
		Wait(1);
		TapThrough("Puzzle", "Puzzle 7");
	}
}
