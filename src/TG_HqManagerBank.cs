/*
 * Lists the bank's packs, each an in-app product id with the currency (PriceType) and amount it
 * grants, and finds one by its id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Consumable packs of the bank, by in-app product id.
/// </summary>
[Serializable]
public class TG_HqManagerBank
{
	public List<BankData> bankData = new List<BankData>
	{
		new BankData { id = "coins_small", valueType = PriceType.COIN, value = 2500 },
		new BankData { id = "coins_medium", valueType = PriceType.COIN, value = 7500 },
		new BankData { id = "coins_large", valueType = PriceType.COIN, value = 20000 },
		new BankData { id = "gems_small", valueType = PriceType.GEM, value = 25 },
		new BankData { id = "gems_medium", valueType = PriceType.GEM, value = 80 },
		new BankData { id = "gems_large", valueType = PriceType.GEM, value = 200 }
	};

	public BankData GetDataByID(string productId)
	{
		for (int i = 0; i < bankData.Count; i++)
		{
			if (bankData[i].id == productId)
			{
				return bankData[i];
			}
		}
		// An id not in the list gives null; the match is exact and case-sensitive, and the first
		// matching entry wins.
		return null;
	}
}
