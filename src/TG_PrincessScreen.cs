using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when a destination is reached: rescues the next locked hostage, in list order, and gives its
/// coin, gem and costume bonus.
/// </summary>
public class TG_PrincessScreen : MonoBehaviour {
	public Text hostageName;
	public Text bonusText;
	public Transform hostagePlaceHolder;
	public Button closeButton;

	void Start(){
		closeButton.onClick.AddListener(Hide);
	}

	public void Show(){
		TG_Hostage hostage = TG_HostageManager.instance.FindLockedHostage();
		// Every hostage is already rescued.
		if (hostage == null) return;

		gameObject.SetActive(true);
		hostage.isLocked = false;
		TG_HostageManager.instance.unlockedHostages.Add(hostage);

		TG_Statistic.instance.coinWallet += hostage.bonusCoin;
		TG_Statistic.instance.coinTotal += hostage.bonusCoin;
		TG_Statistic.instance.gem += hostage.bonusGem;

		TG_Costume costume = hostage.bonusCostume;
		if (costume != null) {
			costume.isLocked = false;
			TG_CostumeManager.instance.lockedCostume.Remove(costume);
			if (!TG_CostumeManager.instance.unlockedCostumes.Contains(costume)) {
				TG_CostumeManager.instance.unlockedCostumes.Add(costume);
			}
		}

		hostageName.text = hostage.name;
		bonusText.text = "" + hostage.bonusCoin;
		if (hostagePlaceHolder.childCount > 0) {
			Destroy(hostagePlaceHolder.GetChild(0).gameObject);
		}
		Instantiate(hostage.hostageSelectionPrefab).transform.SetParent(hostagePlaceHolder, false);

		TG_SaveLoad.Save();
	}

	void Hide(){
		TG_SoundManager.instance.PlayClickSound();
		gameObject.SetActive(false);
	}
}
