using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the game afresh from its splash screen, as a new install would, through the
/// start's scenes and commands.
/// </summary>
public abstract partial class GameTest
{
	protected GameTest()
	{
		Engine.Output = null;
		Boot(null);
	}

	/// <summary>
	/// A new process: the two statics it would have fresh, then the start with these prefs.
	/// </summary>
	protected static void Boot(string prefsPath)
	{
		typeof(Initializations).GetField("initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		typeof(SceneManager).GetField("puzzlePlays", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
		Commands.Start(prefsPath);
	}

	protected static void Wait(float seconds) { Engine.Run(seconds); }

	protected static void Click(string path)
	{
		int before = Engine.Printed.Count;
		Commands.Run("click " + path);
		Assert.DoesNotContain(Engine.Printed.Skip(before), line => line.StartsWith("click"));
	}

	protected static bool Printed(string text) { return Engine.Printed.Any(line => line.Contains(text)); }
}
