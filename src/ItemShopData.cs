/*
 * A serializable shop item record: its name and whether the player has it equipped.
 */
using System;

[Serializable]
public class ItemShopData
{
	public string name;

	public bool isEquipped;
}
