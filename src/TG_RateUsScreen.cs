using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks for a rating: rating opens the store page and stops the prompt for good; later only closes it.
/// </summary>
public class TG_RateUsScreen : MonoBehaviour {
	public Button rateButton;
	public Button laterButton;

	void Start(){
		rateButton.onClick.AddListener(Rate);
		laterButton.onClick.AddListener(Hide);
	}

	public void Show(){
		gameObject.SetActive(true);
	}

	void Rate(){
		Application.OpenURL(TG_MobileManager.instance.androidURL);
		TG_MobileManager.instance.rateDone = true;
		TG_SaveLoad.Save();
		Hide();
	}

	void Hide(){
		TG_SoundManager.instance.PlayClickSound();
		gameObject.SetActive(false);
	}
}
