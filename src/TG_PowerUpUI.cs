/*
 * Exposes a UI animation reference and has no behaviour of its own.
 */
using UnityEngine;

public class TG_PowerUpUI : MonoBehaviour {

	public TG_UIAnimations uiAnimation;
}
