using System;

/// <summary>
/// A consumable pack of the bank: buying product id adds value coins or gems.
/// </summary>
[Serializable]
public class BankData
{
	public string id;

	public PriceType valueType;

	public int value;
}
