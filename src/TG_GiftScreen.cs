using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The result screen's gift: once giftTime has run out it gives a random entry of giftCoins and starts
/// giftTime again.
/// </summary>
public class TG_GiftScreen : MonoBehaviour {
	public List<int> giftCoins;
	public float giftDelay = 60 * 60 * 6;
	public Text giftText;
	public Button closeButton;

	void Start(){
		closeButton.onClick.AddListener(Hide);
	}

	public void Show(){
		if (TG_DataFunction.instance.gameData.giftTime > 0) return;

		gameObject.SetActive(true);
		int gift = giftCoins[Random.Range(0, giftCoins.Count)];
		giftText.text = "" + gift;
		TG_Statistic.instance.coinWallet += gift;
		TG_Statistic.instance.coinTotal += gift;
		TG_DataFunction.instance.gameData.giftTime = giftDelay;
		TG_SaveLoad.Save();
	}

	void Hide(){
		TG_SoundManager.instance.PlayClickSound();
		gameObject.SetActive(false);
	}
}
