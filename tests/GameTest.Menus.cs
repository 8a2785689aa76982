using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Steps the menu tests share: reaching the main menu or the power-up menu, launching again with
/// the saved prefs, finding objects whether active or not.
/// </summary>
public abstract partial class GameTest
{
	static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "menu-tests-prefs.json");

	/// <summary>
	/// A later launch with the given gems, at the main menu; tutorials false leaves the main menu's
	/// and the power-up menu's tutorials to come (the Classic and Survival games' are always seen).
	/// </summary>
	protected static void ToMainMenu(int gems = 100, bool tutorials = true)
	{
		PlayerPrefs.SetInt("Gems", gems);
		foreach (string seen in new[] { "Puzzle", "Classic", "Survival", "Main Menu", "Main Menu Classic", "Main Menu Survival", "Main Menu Puzzle" })
			if (tutorials || !seen.StartsWith("Main"))
				PlayerPrefs.SetInt("Tutorial " + seen, 1);
		Wait(3);
	}

	protected static void ToPowerups(int gems, params string[] choices)
	{
		ToMainMenu(gems);
		Go(choices);
	}

	/// <summary>
	/// Clicks each in turn, giving each a second to finish its transition.
	/// </summary>
	protected static void Go(params string[] paths)
	{
		foreach (string path in paths)
		{
			Click(path);
			Wait(1);
		}
	}

	protected static void BackKey()
	{
		Commands.Run("key escape");
		Wait(1);
	}

	/// <summary>
	/// Quits and launches again, as a new process: from fresh prefs holding these ints (JSON
	/// members), or with null from what the game saved since the last Launch.
	/// </summary>
	protected static void Launch(string ints)
	{
		if (ints == null)
			PlayerPrefs.Save();
		else
			File.WriteAllText(prefsFile, "{\"ints\":{" + ints + "}}");
		Boot(prefsFile);
	}

	protected static GameObject Get(string path) { return Engine.SceneObjects.Single(g => Commands.PathOf(g) == path); }

	protected static T Get<T>(string path) where T : Component { return Get(path).GetComponent<T>(); }

	protected static int Count(string text) { return Engine.Printed.Count(line => line.Contains(text)); }

	protected static int Gems { get { return GemManager.instance.GetGems(); } }

	protected static int Preview { get { return GemManager.instance.GetPreviewGems(); } }
}
