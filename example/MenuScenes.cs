// The host's part: the scenes between runs (hero selection, hostages, headquarters), set up the way their
// scene files hold them, with blank placeholders for art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void SelectHero()
	{
		SceneCamera();
		Placeholder.Activate();
	}

	static void SelectHostage()
	{
		SceneCamera();
		Placeholder.Activate();
	}

	static void Headquarter()
	{
		SceneCamera();
		Placeholder.Activate();
	}
}
