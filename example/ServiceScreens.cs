// The host's part of the "InGame" scene: the screens of the outside services (leaderboard, game service,
// Facebook, update), as the scene file holds them, with blank placeholders for art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ServiceScreens(TG_StaticVars vars)
	{
	}
}
