// Starts the game for a test as a player would: a fresh data folder (or the last one, for a second start),
// the loader scene, then the "InGame" scene it loads.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static void Start(bool again = false)
	{
		if (!again)
		{
			Environment.SetEnvironmentVariable("TG_DATA_PATH", Path.Combine(Path.GetTempPath(), "tg_tests", Guid.NewGuid().ToString("N")));
			GameServer.Clear();
		}
		Scenes.Start();
	}
}
