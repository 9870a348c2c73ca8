/*
 * Draws one row per powerup: icon, upper-cased name, the current level's duration or distance, a
 * bar of filled and empty level images, and the next level's price with a coin or gem icon. Row i
 * of powerupItems is paired by index with powerupData[i] of the powerup manager, so that list must
 * have at least as many entries. Awake binds each row's button to its data entry once; OnEnable
 * and every purchase redraw all rows from the manager's current state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_HqPowerup : MonoBehaviour
{
	[System.Serializable]
	public class PowerupUI
	{
		public string name;

		public Sprite iconSprite;

		[Header("UI Reference")]
		public Image iconImage;

		public Text nameText;

		public Text descText;

		public Image[] level;

		public Button upgradeButton;

		public Text valueText;

		public GameObject gemIcon;

		public GameObject coinIcon;
	}

	[SerializeField]
	[Header("UI Setting")]
	private Sprite fillSprite;

	[SerializeField]
	private Sprite emptySprite;

	[Header("UI Item")]
	public PowerupUI[] powerupItems;

	private void Awake()
	{
		for (int i = 0; i < powerupItems.Length; i++)
		{
			// Declared inside the loop, so each listener captures its own entry rather than the
			// last one.
			PowerupCenterData data = TG_HqManager.instance.powerupManager.powerupData[i];
			powerupItems[i].upgradeButton.onClick.AddListener(delegate
			{
				_BuyUpgrade(data);
			});
		}
	}

	private void OnEnable()
	{
		SetItemUi();
	}

	/// <summary>
	/// Every row is redrawn after the manager handles the upgrade, since a spend changes which
	/// other rows are still affordable.
	/// </summary>
	private void _BuyUpgrade(PowerupCenterData data)
	{
		TG_SoundManager.instance.PlayCoinSound();
		TG_HqManager.instance.powerupManager.UpgradePowerup(data.name);
		SetItemUi();
	}

	private void SetItemUi()
	{
		List<PowerupCenterData> powerupData = TG_HqManager.instance.powerupManager.powerupData;
		for (int i = 0; i < powerupItems.Length; i++)
		{
			PowerupUI powerupUI = powerupItems[i];
			PowerupCenterData powerupCenterData = powerupData[i];
			powerupUI.iconImage.sprite = powerupUI.iconSprite;
			powerupUI.nameText.text = powerupUI.name.ToUpper();
			// A unit type other than SECOND or METER leaves descText as it was.
			if (powerupCenterData.upgradePrice[powerupCenterData.currentLevel].unitType == UnitType.SECOND)
			{
				powerupUI.descText.text = "DURATION : " + powerupCenterData.upgradePrice[powerupCenterData.currentLevel].upgradeValue + "s";
			}
			else if (powerupCenterData.upgradePrice[powerupCenterData.currentLevel].unitType == UnitType.METER)
			{
				powerupUI.descText.text = "DISTANCE : " + powerupCenterData.upgradePrice[powerupCenterData.currentLevel].upgradeValue + "m";
			}
			SetItemLevel(powerupUI, powerupCenterData.currentLevel);
			// upgradePrice is read at currentLevel + 1, so it needs maxLevel + 1 entries; with
			// maxLevel 3 and currentLevel 1, entry 2's price is shown, and at level 3 the row
			// shows MAX.
			if (powerupCenterData.currentLevel < powerupCenterData.maxLevel)
			{
				powerupUI.valueText.text = string.Empty + powerupCenterData.upgradePrice[powerupCenterData.currentLevel + 1].price;
				if (powerupCenterData.upgradePrice[powerupCenterData.currentLevel + 1].priceType == PriceType.COIN)
				{
					powerupUI.coinIcon.SetActive(true);
					powerupUI.gemIcon.SetActive(false);
					if (TG_Statistic.instance.coinWallet < powerupCenterData.upgradePrice[powerupCenterData.currentLevel + 1].price)
					{
						powerupUI.upgradeButton.interactable = false;
					}
					else
					{
						powerupUI.upgradeButton.interactable = true;
					}
				}
				else if (powerupCenterData.upgradePrice[powerupCenterData.currentLevel + 1].priceType == PriceType.GEM)
				{
					powerupUI.coinIcon.SetActive(false);
					powerupUI.gemIcon.SetActive(true);
					if (TG_Statistic.instance.gem < powerupCenterData.upgradePrice[powerupCenterData.currentLevel + 1].price)
					{
						powerupUI.upgradeButton.interactable = false;
					}
					else
					{
						powerupUI.upgradeButton.interactable = true;
					}
				}
			}
			else
			{
				powerupUI.valueText.text = "MAX";
				powerupUI.upgradeButton.interactable = false;
			}
		}
	}

	/// <summary>
	/// Fills the first level images; for level 2 on five images, images 0 and 1 get fillSprite and
	/// images 2 to 4 get emptySprite.
	/// </summary>
	private void SetItemLevel(PowerupUI item, int level)
	{
		for (int i = 0; i < item.level.Length; i++)
		{
			if (level == 0)
			{
				item.level[i].sprite = emptySprite;
			}
			else if (i + 1 <= level)
			{
				item.level[i].sprite = fillSprite;
			}
			else
			{
				item.level[i].sprite = emptySprite;
			}
		}
	}
}
