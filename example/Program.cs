// The start: plays the Unity player's part for the game's scripts. It plays one session through every job
// of the game, as a player would, and prints what the game's own code computed.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// A first start: the phone has no saved progress yet, unless TG_DATA_PATH names one.
		if (Environment.GetEnvironmentVariable("TG_DATA_PATH") == null)
			Environment.SetEnvironmentVariable("TG_DATA_PATH", Path.Combine(Path.GetTempPath(), "tg_session", Guid.NewGuid().ToString("N")));
		// The errors of every start of the game, each start clearing the log.
		var errors = new System.Collections.Generic.List<string>();
		Host.Resetting += () => errors.AddRange(Debug.errors);
		Session.Run();
		Session.TutorialAndBoards();
		Session.Screens();
		Session.Services();
		Session.Menus();
		Session.SaveLoad();
		Session.RandomHeroForANewPlayer();
		errors.AddRange(Debug.errors);
		Console.WriteLine("Script errors logged by the game: " + errors.Count);
		foreach (string e in errors) Console.WriteLine("  " + e.Split('\n')[0]);
	}
}
