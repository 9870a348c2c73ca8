// Starts the game for a test as a player would: a fresh data folder, or for a second start the last one
// after the running game is quit; then the loader scene, and the "InGame" scene it loads.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static void Start(bool again = false)
	{
		if (again)
		{
			Host.Quit();
		}
		else
		{
			Environment.SetEnvironmentVariable("TG_DATA_PATH", Path.Combine(Path.GetTempPath(), "tg_tests", Guid.NewGuid().ToString("N")));
			GameServer.Clear();
		}
		Scenes.Start();
	}
}
