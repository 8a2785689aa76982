/*
 * Turns typed command lines into engine input and prints text snapshots of the running game. Start
 * resets the engine with a prefs path, registers the scenes and loads SplashScreen. Run splits a
 * line into a verb and its arguments and calls the matching Engine method, then steps frames for
 * touches, keys and clicks. Click and Show share Cover, Within and OnScreen, so the paths Show
 * lists as clickable are the ones a click can reach. Show adds the board grid and the launcher's
 * pixel spots in InGame, which gives the numbers that press, move and release take.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's side: typed commands become frames, touches, clicks and keys; show prints the screen.
/// </summary>
public static class Commands
{
	const string Usage = "commands: wait SECONDS | click PATH | press X Y | move X Y | release X Y | key escape | tilt X Y Z | show | quit";

	public static void Start(string prefsPath)
	{
		Engine.Reset(prefsPath);
		Scenes.Register();
		Engine.LoadScene("SplashScreen");
	}

	/// <summary>
	/// Runs one command line; false once the player quits.
	/// </summary>
	public static bool Run(string line)
	{
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the runs,
		// so "  press 10  20 " gives three words.
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		// The raw text after the verb keeps its inner spaces, so click paths such as "UI/Wall Aim"
		// arrive whole where the split words would not.
		string rest = line.Trim().Substring(words[0].Length).Trim();
		// Any argument that does not parse under the invariant culture becomes NaN; "2.5" gives
		// 2.5 and "abc" gives NaN.
		float[] n = words.Skip(1).Select(w => { float v; return float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : float.NaN; }).ToArray();
		// All is true on an empty array, so verbs with no arguments count as numeric; the cases
		// below also check the argument count.
		bool numbers = n.All(v => !float.IsNaN(v));
		switch (words[0])
		{
			case "quit":
				return false;
			case "show":
				Engine.Print(Show().TrimEnd());
				return true;
			case "wait":
				if (n.Length == 1 && numbers)
				{
					// The seconds go straight to Engine.Run, with no extra Step.
					Engine.Run(n[0]);
					return true;
				}
				break;
			case "click":
				if (rest.Length > 0)
				{
					Click(rest);
					return true;
				}
				break;
			case "press":
			case "move":
			case "release":
				if (n.Length == 2 && numbers)
				{
					// The three touch verbs share the two-number check, and each is followed by
					// exactly one Step.
					if (words[0] == "press")
						Engine.Press(n[0], n[1]);
					else if (words[0] == "move")
						Engine.Move(n[0], n[1]);
					else
						Engine.Release(n[0], n[1]);
					Engine.Step();
					return true;
				}
				break;
			case "key":
				if (rest == "escape")
				{
					// Escape is followed by two Steps, where touches get one.
					Engine.Key(KeyCode.Escape);
					Engine.Step();
					Engine.Step();
					return true;
				}
				break;
			case "tilt":
				if (n.Length == 3 && numbers)
				{
					Engine.Tilt(n[0], n[1], n[2]);
					return true;
				}
				break;
		}
		// Reached by an unknown verb, a wrong argument count or a non-number; the session still
		// goes on.
		Engine.Print(Usage);
		return true;
	}

	static void Click(string path)
	{
		// GameObject.Find only returns active objects, and a path with slashes is matched against
		// the hierarchy, as PathOf writes it.
		GameObject found = GameObject.Find(path), target = found;
		if (found == null)
		{
			Engine.Print("click: no active object " + path);
			return;
		}
		// A blocker in front takes any click aimed outside it, as a real touch on that spot would.
		GameObject cover = Cover();
		if (cover != null && !Within(target, cover))
			target = cover;
		// The front-most object at that spot: a child with its own collider (a padlock) takes the touch.
		foreach (Transform child in target.transform)
			if (UICamera.IsClickable(child.gameObject))
				target = child.gameObject;
		if (target != found)
			Engine.Print("click lands on " + PathOf(target));
		// OnScreen is tested first, so UICamera.Click is never called on a widget scaled to
		// nothing.
		if (!OnScreen(target) || !UICamera.Click(target))
			Engine.Print("click: " + PathOf(target) + " cannot be clicked now");
		// The frame is stepped even when the click failed.
		Engine.Step();
	}

	/// <summary>
	/// A screen-wide blocker in front of everything: the transition panel while it blocks input, or a
	/// tap-to-continue tutorial panel.
	/// </summary>
	static GameObject Cover()
	{
		// The leading slash matches only a root object of that name.
		GameObject panel = GameObject.Find("/Transition Panel");
		if (panel != null && UICamera.IsClickable(panel))
			return panel;
		ProgressTutorial tutorial = UnityEngine.Object.FindObjectsOfType<ProgressTutorial>().LastOrDefault(p => p.onClick && UICamera.IsClickable(p.gameObject));
		return tutorial == null ? null : tutorial.gameObject;
	}

	static bool Within(GameObject g, GameObject root)
	{
		// The walk starts at g itself, so g counts as within itself.
		for (Transform t = g.transform; t != null; t = t.parent)
			if (t.gameObject == root)
				return true;
		return false;
	}

	public static string PathOf(GameObject g)
	{
		string path = g.name;
		// Names are prepended from parent to root, giving a slash path that Click can pass back to
		// GameObject.Find.
		for (Transform t = g.transform.parent; t != null; t = t.parent)
			path = t.name + "/" + path;
		return path;
	}

	/// <summary>
	/// A widget scaled to nothing is not seen.
	/// </summary>
	static bool OnScreen(GameObject g)
	{
		// Only the x scale is tested; the InGame "Next Level" label, scaled to 0.001, counts as
		// unseen.
		for (Transform t = g.transform; t != null; t = t.parent)
			if (Mathf.Abs(t.localScale.x) < 0.01f)
				return false;
		return true;
	}

	/// <summary>
	/// A widget's alpha as seen on screen: its own times every widget and panel above it.
	/// </summary>
	static float Alpha(GameObject g)
	{
		// A label at alpha 1 under a panel at 0.5 gives 0.5; any zero on the way gives 0, and Show
		// skips the label.
		float alpha = 1;
		for (Transform t = g.transform; t != null; t = t.parent)
		{
			UIWidget w = t.GetComponent<UIWidget>();
			UIPanel p = t.GetComponent<UIPanel>();
			alpha *= (w != null ? w.alpha : 1) * (p != null ? p.alpha : 1);
		}
		return alpha;
	}

	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		string scene = Application.loadedLevelName;
		s.Append("scene: " + scene);
		// The state, shots and score are added only in InGame, and only once a GameManager exists.
		if (scene == "InGame" && GameManager.instance != null)
		{
			s.Append("  state: " + GameManager.instance.gameState);
			if (ShotCounter.instance != null)
				s.Append("  shots: " + ShotCounter.instance.GetShotsRemaining());
			if (ScoreManager.instance != null)
				s.Append("  score: " + ScoreManager.instance.GetScore());
		}
		if (GemManager.instance != null)
		{
			s.Append("  gems: " + GemManager.instance.GetGems());
			// The preview count is printed only when it differs from the gem count.
			if (GemManager.instance.GetPreviewGems() != GemManager.instance.GetGems())
				s.Append(" (preview " + GemManager.instance.GetPreviewGems() + ")");
		}
		if (BombManager.instance != null)
			s.Append("  bombs: " + BombManager.instance.GetBombs());
		s.AppendLine();
		// Newlines become " / " so that each label takes one output line.
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (!string.IsNullOrEmpty(label.text) && Alpha(label.gameObject) > 0 && OnScreen(label.gameObject))
				s.AppendLine("  " + PathOf(label.gameObject) + ": " + label.text.Replace("\n", " / "));
		// When a blocker is up, only objects inside it are listed, matching how Click redirects.
		GameObject cover = Cover();
		// An object whose click lands on a child in front of it (a padlock) is listed as that child.
		List<string> clickable = Engine.SceneObjects.Where(g => UICamera.IsClickable(g) && OnScreen(g) && (cover == null || Within(g, cover))
			&& !g.transform.Cast<Transform>().Any(c => UICamera.IsClickable(c.gameObject))).Select(PathOf).ToList();
		// The list wraps before 110 characters, and continuation lines start with a space; one
		// item longer than that still goes on a line of its own.
		string line = "click:";
		for (int i = 0; i < clickable.Count; i++)
		{
			string item = " " + clickable[i] + (i < clickable.Count - 1 ? "," : "");
			if (line.Length + item.Length > 110)
			{
				s.AppendLine(line);
				line = " ";
			}
			line += item;
		}
		s.AppendLine(line);
		// The board grid is printed only in InGame.
		if (scene == "InGame")
			Board(s);
		return s.ToString();
	}

	/// <summary>
	/// The cell size matches the ball spacing InGameScene gives the PaintballManager.
	/// </summary>
	const float Cell = 0.275f;
	/// <summary>
	/// A ball's letter is indexed by the int value of its colour, so the string needs a letter for
	/// every colour.
	/// </summary>
	const string Letters = "BGOKPRAY";

	/// <summary>
	/// The stuck balls as rows of colour letters, odd rows indented half a cell, then the launcher.
	/// </summary>
	static void Board(StringBuilder s)
	{
		// Without either singleton, no board or launcher line is printed.
		PaintballManager manager = PaintballManager.instance;
		PaintballLauncher launcher = PaintballLauncher.instance;
		if (manager == null || launcher == null)
			return;
		Dictionary<int, char[]> rows = new Dictionary<int, char[]>();
		// With top 0 and bottom -1, a board with no stuck balls prints no rows.
		int top = 0, bottom = -1, shiftedParity = 1;
		foreach (Transform t in manager.transform)
		{
			Paintball ball = t.GetComponent<Paintball>();
			if (ball == null || !t.CompareTag("PaintballStuck"))
				continue;
			Vector3 p = t.localPosition;
			// The row comes from local y: y -0.55 gives 0.55 / 0.275 = 2, so row 2.
			int row = Mathf.RoundToInt(-p.y / Cell);
			// The x position is counted in half cells: x 0.55 gives 4 (column 2), and x 0.1375
			// gives 1, an odd count that marks a shifted row.
			int half = Mathf.RoundToInt(p.x / (Cell / 2));
			// C# % keeps the sign, so Abs makes negative rows give parity 0 or 1; the last odd
			// ball seen decides the parity.
			if (half % 2 != 0)
				shiftedParity = Math.Abs(row % 2);
			// Half count 1 gives column 0 and 3 gives column 1; columns are clamped to the 12
			// cells of a row.
			int col = Mathf.Clamp(half / 2, 0, 11);
			if (!rows.ContainsKey(row))
				rows[row] = Enumerable.Repeat('.', 12).ToArray();
			rows[row][col] = Letters[(int)ball.color];
			top = Math.Min(top, row);
			bottom = Math.Max(bottom, row);
		}
		// Rows between top and bottom that hold no ball print as all dots.
		for (int row = top; row <= bottom; row++)
		{
			char[] cells = rows.ContainsKey(row) ? rows[row] : Enumerable.Repeat('.', 12).ToArray();
			// Each cell prints as a letter and a space, so the one extra space of a shifted row is
			// half a cell.
			s.AppendLine((Math.Abs(row % 2) == shiftedParity ? "   " : "  ") + string.Join(" ", cells));
		}
		// The launcher's two balls: those waiting to be fired (no rigidbody yet), by their spots.
		List<Paintball> waiting = UnityEngine.Object.FindObjectsOfType<Paintball>().Where(b => b.CompareTag("Paintball") && b.rigidbody2D == null).ToList();
		// The ball nearest the launcher spot counts as loaded, and the nearest of the rest to the
		// swap spot counts as spare; with one waiting ball the spare prints "-".
		Paintball loaded = waiting.OrderBy(b => Vector3.Distance(b.transform.position, launcher.launcherPosition)).FirstOrDefault();
		Paintball spare = waiting.Where(b => b != loaded).OrderBy(b => Vector3.Distance(b.transform.position, launcher.swappablePosition)).FirstOrDefault();
		s.Append("  launcher: " + Name(loaded) + "  spare: " + Name(spare));
		Camera cam = Camera.main;
		if (cam != null)
			s.Append("  launcher at " + Pixels(cam, launcher.launcherPosition) + ", spare at " + Pixels(cam, launcher.swappablePosition)
				+ ", top-left cell at " + Pixels(cam, manager.transform.TransformPoint(new Vector3(0, -top * Cell, 0))));
		s.AppendLine();
	}

	static string Name(Paintball ball)
	{
		// A bomb is named as such, whatever its colour.
		return ball == null ? "-" : ball.isBomb ? "bomb" : Letters[(int)ball.color].ToString();
	}

	static string Pixels(Camera cam, Vector3 world)
	{
		// WorldToScreenPoint gives pixels from the bottom-left corner; only x and y are kept,
		// rounded.
		Vector3 p = cam.WorldToScreenPoint(world);
		return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
	}
}
