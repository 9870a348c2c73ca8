/*
 * Feeds building2ParallaxPrefab from the current theme to the base strip before Init.
 */
using UnityEngine;

public class TG_CreateBackground2 : TG_CreateAnotherOnTheEnd {
	void Start () {
		// ... get a prefab.
		prefabs = TG_ThemeManager.instance.currentTheme.building2ParallaxPrefab;

		// ... init.
		Init ();
	}
}
