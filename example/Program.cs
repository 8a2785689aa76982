using System;
using UnityEngine;

/// <summary>
/// dotnet run --project example [-- --prefs FILE]: runs the game from SplashScreen and reads commands
/// from standard input, one a line, until quit.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = "player-prefs.json";
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--prefs")
				prefs = args[i + 1];
		Commands.Start(prefs);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Commands.Run(line))
		{
		}
		PlayerPrefs.Save();
	}
}
