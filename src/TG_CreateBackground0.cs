/*
 * Sets the prefab list from the theme's building0ParallaxPrefab before Init, which picks from it.
 */
using UnityEngine;

public class TG_CreateBackground0 : TG_CreateAnotherOnTheEnd {
	void Start () {
		// ... get a prefab.
		prefabs = TG_ThemeManager.instance.currentTheme.building0ParallaxPrefab;

		// ... init.
		Init ();
	}
}
