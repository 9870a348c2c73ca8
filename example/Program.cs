// The start: plays the host's part for the game's scripts and prints what the game did.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Start();
		Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		foreach (string e in Debug.errors) Console.WriteLine("error: " + string.Join(" | ", e.Split('\n'), 0, Math.Min(3, e.Split('\n').Length)));
	}
}
