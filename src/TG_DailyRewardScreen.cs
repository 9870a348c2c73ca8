/*
 * Shows the daily coin reward and credits it once the shared countdown in TG_DataFunction's game
 * data reaches 0. Show picks between the claim button and the time left; Claim credits the coins,
 * sets a 24-hour wait, saves, and then shows the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the day's coins while TG_GameData.dailyRewardTime is 0; claiming credits them and starts the
/// 24-hour wait again. Opened from settings it shows the time left while the wait runs.
/// </summary>
public class TG_DailyRewardScreen : MonoBehaviour {
	public int rewardCoin = 100;
	public Text rewardText;
	public Text timeText;
	public Button claimButton;
	public Button closeButton;

	void Start(){
		claimButton.onClick.AddListener(Claim);
		closeButton.onClick.AddListener(Hide);
	}

	public void Show(bool fromSetting){
		bool ready = TG_DataFunction.instance.gameData.dailyRewardTime == 0;
		// Outside settings the panel only opens while the reward is ready.
		if (!ready && !fromSetting) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		rewardText.text = "" + rewardCoin;
		claimButton.gameObject.SetActive(ready);
		timeText.gameObject.SetActive(!ready);
	}

	void Update(){
		float timeleft = TG_DataFunction.instance.gameData.dailyRewardTime;
		// For 3725 seconds left, hours 1, minutes 125/60 → 2, seconds 5, shown as 01:02:05.
		timeText.text = TwoDigits(Mathf.FloorToInt(timeleft / 3600)) + ":" + TwoDigits(Mathf.FloorToInt((timeleft % 3600) / 60))
			+ ":" + TwoDigits(Mathf.FloorToInt(timeleft % 60));
	}

	string TwoDigits(int value){
		string text = "" + value;
		if (value < 10){
			text = "0" + value;
		}
		return text;
	}

	void Claim(){
		// Blocks a second claim while the wait runs.
		if (TG_DataFunction.instance.gameData.dailyRewardTime > 0) return;

		TG_SoundManager.instance.PlayClickSound();
		TG_Statistic.instance.coinWallet += rewardCoin;
		TG_Statistic.instance.coinTotal += rewardCoin;
		TG_DataFunction.instance.gameData.dailyRewardTime = 60 * 60 * 24;
		TG_SaveLoad.Save();
		// Passing true keeps the panel open so it switches to the countdown.
		Show(true);
	}

	void Hide(){
		TG_SoundManager.instance.PlayClickSound();
		gameObject.SetActive(false);
	}
}
