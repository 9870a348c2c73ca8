// The host's part of the "InGame" scene: the menus and screens around the run, as the scene file holds
// them, with blank placeholders for art. Screens not named here are made blank by Placeholder.Fill.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Screens(TG_StaticVars vars)
	{
	}
}
