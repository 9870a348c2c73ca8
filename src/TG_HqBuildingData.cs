/*
 * A headquarters building's name and whether it is built.
 */
using System;

[Serializable]
public class TG_HqBuildingData
{
	public string name;

	public bool isBuilt;
}
