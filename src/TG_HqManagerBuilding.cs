using System;
using System.Collections.Generic;

/// <summary>
/// Buildings of the headquarters, in the order of TG_HqScreenCanvas's panels (building i enables
/// the nav button of panel i).
/// </summary>
[Serializable]
public class TG_HqManagerBuilding
{
	public List<TG_HqBuildingData> hqBuildingsData = new List<TG_HqBuildingData>
	{
		new TG_HqBuildingData { name = "Hall of Heroes", isBuilt = true },
		new TG_HqBuildingData { name = "Training Center", isBuilt = true },
		new TG_HqBuildingData { name = "Powerup Center", isBuilt = true },
		new TG_HqBuildingData { name = "Item Shop", isBuilt = true },
		new TG_HqBuildingData { name = "Bank", isBuilt = true },
		new TG_HqBuildingData { name = "Life Insurance", isBuilt = true }
	};

	public bool GetBuiltStatus(string name)
	{
		for (int i = 0; i < hqBuildingsData.Count; i++)
		{
			if (hqBuildingsData[i].name == name)
			{
				return hqBuildingsData[i].isBuilt;
			}
		}
		return false;
	}
}
