using System;
using System.Collections.Generic;

/// <summary>
/// Items of the item shop. An item is equipped (by the lucky spin) until the run uses it up.
/// </summary>
[Serializable]
public class TG_HqManagerItemShop
{
	public List<ItemShopData> itemsData = new List<ItemShopData>
	{
		new ItemShopData { name = "Extra Life" },
		new ItemShopData { name = "Shield" },
		new ItemShopData { name = "Random Powerup" },
		new ItemShopData { name = "Boost 250m" },
		new ItemShopData { name = "Boost 500m" },
		new ItemShopData { name = "Double Coins" },
		new ItemShopData { name = "Triple Coin" },
		new ItemShopData { name = "Start 2 Heroes" },
		new ItemShopData { name = "Start 3 Heroes" }
	};

	public bool CheckEquipStatus(string name)
	{
		for (int i = 0; i < itemsData.Count; i++)
		{
			if (itemsData[i].name == name)
			{
				return itemsData[i].isEquipped;
			}
		}
		return false;
	}

	public void EquipItem(string name, bool status)
	{
		for (int i = 0; i < itemsData.Count; i++)
		{
			if (itemsData[i].name == name)
			{
				itemsData[i].isEquipped = status;
			}
		}
	}

	public void UseItem(string name)
	{
		EquipItem(name, false);
	}
}
