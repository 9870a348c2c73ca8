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
		Levels("Super Motor", UnitType.SECOND, 10f, 2f),
		Levels("Coin Drone", UnitType.SECOND, 10f, 2f),
		Levels("Yellow Bird", UnitType.SECOND, 10f, 2f),
		Levels("Jumping Horsey", UnitType.SECOND, 10f, 2f),
		Levels("Shooting Drone", UnitType.SECOND, 10f, 2f),
		Levels("Teleporting Ufo", UnitType.METER, 200f, 50f)
	};

	// Every power-up costs the same per level: coins, and gems for the last one.
	private static readonly int[] levelPrices = { 0, 500, 1000, 2000, 4000, 20 };

	private static PowerupCenterData Levels(string name, UnitType unitType, float baseValue, float valueStep)
	{
		PowerupCenterData data = new PowerupCenterData { name = name, currentLevel = 0, maxLevel = levelPrices.Length - 1, upgradePrice = new List<PowerupCenterPrice>() };
		for (int level = 0; level < levelPrices.Length; level++)
		{
			data.upgradePrice.Add(new PowerupCenterPrice
			{
				unitType = unitType,
				upgradeValue = baseValue + valueStep * level,
				priceType = level == data.maxLevel ? PriceType.GEM : PriceType.COIN,
				price = levelPrices[level]
			});
		}
		return data;
	}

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
		if (TG_HqManager.Pay(next.priceType, next.price))
		{
			data.currentLevel++;
		}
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
