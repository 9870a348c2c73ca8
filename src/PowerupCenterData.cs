using System;
using System.Collections.Generic;

/// <summary>
/// One power-up of the power-up center: upgradePrice[0] is the base level, upgradePrice[n] the
/// value and price of level n, so the list holds maxLevel + 1 entries.
/// </summary>
[Serializable]
public class PowerupCenterData
{
	public string name;

	public int currentLevel;

	public int maxLevel;

	public List<PowerupCenterPrice> upgradePrice;
}
