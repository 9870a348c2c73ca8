using System;

/// <summary>
/// One level of a power-up: its value (seconds or meters) and what it costs to reach it.
/// </summary>
[Serializable]
public class PowerupCenterPrice
{
	public UnitType unitType;

	public float upgradeValue;

	public PriceType priceType;

	public int price;
}
