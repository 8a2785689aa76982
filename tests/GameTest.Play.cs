using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// In-game steps: start a mode as the power-up menu's Play does, aim and fire, find the board's balls.
/// </summary>
public abstract partial class GameTest
{
	/// <summary>
	/// Splash, main menu, then InGame with the mode and a power-up chosen; in-game tutorials count as
	/// done unless asked for.
	/// </summary>
	protected static void StartGame(GameType type, GameDifficulty difficulty = GameDifficulty.Easy, int level = 1, bool tutorials = false, PowerupType powerup = PowerupType.None)
	{
		PlayerPrefs.SetInt("Tutorial Puzzle", 1);
		PlayerPrefs.SetInt("Tutorial Main Menu", 1);
		if (!tutorials)
			foreach (string t in new[] { "Classic", "ClassicNextRow", "ClassicBoost", "Survival", "SurvivalNextLevel", "SurvivalBoost" })
				PlayerPrefs.SetInt("Tutorial " + t, 1);
		Until(() => Application.loadedLevelName == "Main Menu");
		Wait(1);
		GameInfo.instance.gameType = type;
		GameInfo.instance.gameDifficulty = difficulty;
		GameInfo.instance.puzzleLevel = level;
		PowerupManager.instance.powerup1 = powerup;
		SceneManager.instance.TransitionToScene("InGame");
		Until(() => Application.loadedLevelName == "InGame" && GameManager.instance.gameState != GameState.Intro);
	}

	protected static void Until(System.Func<bool> done, float seconds = 10)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++)
			Engine.Step();
		Assert.True(done());
	}

	/// <summary>
	/// A finger pressed and lifted at the target's spot on screen, then time for the shot to land.
	/// </summary>
	protected static void Fire(Vector3 target, float settle = 1)
	{
		Until(() => PaintballLauncher.instance.CanFire());
		Vector3 p = Camera.main.WorldToScreenPoint(target);
		Engine.Press(p.x, p.y);
		Engine.Step();
		Engine.Release(p.x, p.y);
		Engine.Step();
		Wait(settle);
	}

	/// <summary>
	/// A tap on the spare ball.
	/// </summary>
	protected static void Swap()
	{
		Fire(PaintballLauncher.instance.swappablePosition, 0.3f);
	}

	/// <summary>
	/// Fires the loaded ball at the lowest ball of its colour, or swaps when none is left.
	/// </summary>
	protected static void FireMatch()
	{
		PaintColor color = Waiting().color;
		Paintball target = Stuck().Where(b => b.color == color).OrderBy(b => b.transform.position.y).FirstOrDefault();
		if (target == null)
			Swap();
		else
			Fire(target.transform.position);
	}

	protected static void ClearBoard()
	{
		for (int i = 0; i < 30 && PlayState == GameState.Playing; i++)
			FireMatch();
	}

	protected static List<Paintball> Stuck()
	{
		return PaintballManager.instance.transform.Cast<Transform>().Where(t => t.CompareTag("PaintballStuck")).Select(t => t.GetComponent<Paintball>()).ToList();
	}

	protected static int Row(Paintball b) { return Mathf.RoundToInt(-b.transform.localPosition.y / 0.275f); }

	/// <summary>
	/// The stuck ball in that cell: even rows at col * 0.275, odd ones half a cell on.
	/// </summary>
	protected static Paintball Ball(int row, int col)
	{
		return Stuck().FirstOrDefault(b => Row(b) == row && Mathf.RoundToInt(b.transform.localPosition.x / 0.275f - 0.25f) == col);
	}

	/// <summary>
	/// The launcher's ball waiting at that spot (the loaded one, or the spare).
	/// </summary>
	protected static Paintball Waiting(bool spare = false)
	{
		Vector3 spot = spare ? PaintballLauncher.instance.swappablePosition : PaintballLauncher.instance.launcherPosition;
		return Object.FindObjectsOfType<Paintball>().Where(b => b.CompareTag("Paintball") && b.rigidbody2D == null)
			.OrderBy(b => Vector3.Distance(b.transform.position, spot)).First();
	}

	/// <summary>
	/// Recolours cells (row, col), or the whole board, with the ball's own call and lets every ball
	/// find its neighbours again.
	/// </summary>
	protected static void Paint(PaintColor color, params int[] cells)
	{
		IEnumerable<Paintball> chosen = cells.Length == 0 ? Stuck() : Enumerable.Range(0, cells.Length / 2).Select(i => Ball(cells[2 * i], cells[2 * i + 1]));
		foreach (Paintball b in chosen.ToList())
			b.SetColor(color);
		foreach (Paintball b in Stuck())
			b.CreateConnections();
	}

	protected static bool MenuOpen(string path)
	{
		GameObject g = GameObject.Find(path);
		return g != null && g.activeInHierarchy && Mathf.Abs(g.transform.localPosition.y) < 1;
	}

	protected static string LabelText(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	protected static GameState PlayState { get { return GameManager.instance.gameState; } }
}
