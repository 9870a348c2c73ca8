using UnityEngine;

/// <summary>
/// The hostage gallery around TG_ContentScrollHostage, faded in from the result screen.
/// </summary>
public class TG_HostageSelectionScreen : MonoBehaviour {
	public int heroLayerOrder;

	public void FadeIn(){
		GetComponent<TG_UIAnimations>().FadeIn();
	}

	public void FadeOut(){
		GetComponent<TG_UIAnimations>().FadeOut(0);
	}
}
