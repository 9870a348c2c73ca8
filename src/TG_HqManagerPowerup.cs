using System;
using System.Collections.Generic;

/// <summary>
/// The power-up center: each power-up's level sets its duration (seconds) or distance (meters) in
/// the run. upgradePrice[0] is the base level; upgradePrice[n] is the value of level n and its price.
/// </summary>
[Serializable]
public class TG_HqManagerPowerup
{
	// In the order of TG_HqPowerup's rows.
	public List<PowerupCenterData> powerupData = new List<PowerupCenterData>
	{
		new PowerupCenterData
		{
			name = "Super Motor", currentLevel = 0, maxLevel = 5,
			upgradePrice = new List<PowerupCenterPrice>
			{
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 10f, priceType = PriceType.COIN, price = 0 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 12f, priceType = PriceType.COIN, price = 500 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 14f, priceType = PriceType.COIN, price = 1000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 16f, priceType = PriceType.COIN, price = 2000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 18f, priceType = PriceType.COIN, price = 4000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 20f, priceType = PriceType.GEM, price = 20 }
			}
		},
		new PowerupCenterData
		{
			name = "Coin Drone", currentLevel = 0, maxLevel = 5,
			upgradePrice = new List<PowerupCenterPrice>
			{
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 10f, priceType = PriceType.COIN, price = 0 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 12f, priceType = PriceType.COIN, price = 500 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 14f, priceType = PriceType.COIN, price = 1000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 16f, priceType = PriceType.COIN, price = 2000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 18f, priceType = PriceType.COIN, price = 4000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 20f, priceType = PriceType.GEM, price = 20 }
			}
		},
		new PowerupCenterData
		{
			name = "Yellow Bird", currentLevel = 0, maxLevel = 5,
			upgradePrice = new List<PowerupCenterPrice>
			{
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 10f, priceType = PriceType.COIN, price = 0 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 12f, priceType = PriceType.COIN, price = 500 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 14f, priceType = PriceType.COIN, price = 1000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 16f, priceType = PriceType.COIN, price = 2000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 18f, priceType = PriceType.COIN, price = 4000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 20f, priceType = PriceType.GEM, price = 20 }
			}
		},
		new PowerupCenterData
		{
			name = "Jumping Horsey", currentLevel = 0, maxLevel = 5,
			upgradePrice = new List<PowerupCenterPrice>
			{
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 10f, priceType = PriceType.COIN, price = 0 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 12f, priceType = PriceType.COIN, price = 500 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 14f, priceType = PriceType.COIN, price = 1000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 16f, priceType = PriceType.COIN, price = 2000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 18f, priceType = PriceType.COIN, price = 4000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 20f, priceType = PriceType.GEM, price = 20 }
			}
		},
		new PowerupCenterData
		{
			name = "Shooting Drone", currentLevel = 0, maxLevel = 5,
			upgradePrice = new List<PowerupCenterPrice>
			{
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 10f, priceType = PriceType.COIN, price = 0 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 12f, priceType = PriceType.COIN, price = 500 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 14f, priceType = PriceType.COIN, price = 1000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 16f, priceType = PriceType.COIN, price = 2000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 18f, priceType = PriceType.COIN, price = 4000 },
				new PowerupCenterPrice { unitType = UnitType.SECOND, upgradeValue = 20f, priceType = PriceType.GEM, price = 20 }
			}
		},
		new PowerupCenterData
		{
			name = "Teleporting Ufo", currentLevel = 0, maxLevel = 5,
			upgradePrice = new List<PowerupCenterPrice>
			{
				new PowerupCenterPrice { unitType = UnitType.METER, upgradeValue = 200f, priceType = PriceType.COIN, price = 0 },
				new PowerupCenterPrice { unitType = UnitType.METER, upgradeValue = 250f, priceType = PriceType.COIN, price = 500 },
				new PowerupCenterPrice { unitType = UnitType.METER, upgradeValue = 300f, priceType = PriceType.COIN, price = 1000 },
				new PowerupCenterPrice { unitType = UnitType.METER, upgradeValue = 350f, priceType = PriceType.COIN, price = 2000 },
				new PowerupCenterPrice { unitType = UnitType.METER, upgradeValue = 400f, priceType = PriceType.COIN, price = 4000 },
				new PowerupCenterPrice { unitType = UnitType.METER, upgradeValue = 450f, priceType = PriceType.GEM, price = 20 }
			}
		}
	};

	private PowerupCenterData GetPowerupByName(string name)
	{
		for (int i = 0; i < powerupData.Count; i++)
		{
			if (powerupData[i].name == name)
			{
				return powerupData[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Pays the next level's price (coins or gems) and raises the level; does nothing at max level
	/// or when the wallet is short.
	/// </summary>
	public void UpgradePowerup(string name)
	{
		PowerupCenterData data = GetPowerupByName(name);
		if (data == null || data.currentLevel >= data.maxLevel)
		{
			return;
		}
		PowerupCenterPrice next = data.upgradePrice[data.currentLevel + 1];
		if (next.priceType == PriceType.COIN)
		{
			if (TG_Statistic.instance.coinWallet < next.price)
			{
				return;
			}
			TG_Statistic.instance.coinWallet -= next.price;
		}
		else
		{
			if (TG_Statistic.instance.gem < next.price)
			{
				return;
			}
			TG_Statistic.instance.gem -= next.price;
		}
		data.currentLevel++;
	}

	/// <summary>
	/// The value of the current level; 0 for an unknown name.
	/// </summary>
	public float GetPowerupValue(string name)
	{
		PowerupCenterData data = GetPowerupByName(name);
		if (data == null)
		{
			return 0f;
		}
		return data.upgradePrice[data.currentLevel].upgradeValue;
	}
}
