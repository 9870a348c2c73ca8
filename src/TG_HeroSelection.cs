using UnityEngine;

/// <summary>
/// The hero card on a costume's costumeSelectionPrefab: the character and its locked and unlocked bases.
/// </summary>
public class TG_HeroSelection : MonoBehaviour {
	public GameObject baseLocked;
	public GameObject baseUnlocked;
	public GameObject character;

	/// <summary>
	/// The still pose, for cards shown outside the selection scroll.
	/// </summary>
	public void PoseMode(){
		character.GetComponentInChildren<Animator>().SetBool("poseMode", true);
	}

	/// <summary>
	/// The result screen shows the hero alone, without a base.
	/// </summary>
	public void ForResultScreen(){
		baseLocked.SetActive(false);
		baseUnlocked.SetActive(false);
		PoseMode();
	}
}
