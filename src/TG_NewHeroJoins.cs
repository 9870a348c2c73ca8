/*
 * Replaces the hero in a placeholder with a posed copy of the last picked costume. It removes the
 * placeholder's first child, creates the costume's selection prefab at 200× scale with both lock
 * bases hidden, and places it at the old child's anchored position.
 */
using UnityEngine;

public class TG_NewHeroJoins : MonoBehaviour {

	public TG_UIAnimations uiAnimation; 
	public GameObject heroPlaceHolder;

	public void ChangeHero() {
		// The placeholder needs at least one child, or GetChild(0) throws.
		Transform holder = heroPlaceHolder.transform.GetChild(0);
		Vector3 pos = holder.GetComponent<RectTransform>().anchoredPosition;
		// Destroy takes effect at the end of the frame, so the old child still exists while the
		// new one is added.
		Destroy(holder.gameObject);

		GameObject costumeObject = Instantiate( TG_PlayerManager.instance.lastCostumePicked.costumeSelectionPrefab ) ;
		
		Vector3 scale = costumeObject.transform.localScale;
		scale.Set(200, 200, 1);
		costumeObject.transform.localScale = scale;

		TG_HeroSelection heroSelectionScript = costumeObject.GetComponent<TG_HeroSelection>();
		heroSelectionScript.baseLocked.SetActive(false);
		heroSelectionScript.baseUnlocked.SetActive(false);
		heroSelectionScript.PoseMode();

		costumeObject.transform.SetParent(heroPlaceHolder.transform, false);
		costumeObject.GetComponent<RectTransform>().anchoredPosition = pos;
	}
}
