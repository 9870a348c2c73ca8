using UnityEngine;

/// <summary>
/// The "SelectHeroScene" screen around the costume scroll.
/// </summary>
public class TG_HeroSelectionScreen : MonoBehaviour {
	public static TG_HeroSelectionScreen instance;
	public TG_ContentScroll contentScroll;

	void Awake(){
		if (instance != null) {
			Destroy (instance);
		}
		instance = this;
	}
}
