/*
 * Same as the other building layers, using building1ParallaxPrefab from the current theme.
 */
using UnityEngine;
public class TG_CreateBackground1 : TG_CreateAnotherOnTheEnd {
	void Start () {
		// ... get a prefab.
		prefabs = TG_ThemeManager.instance.currentTheme.building1ParallaxPrefab;

		// ... init.
		Init ();
	}
}
