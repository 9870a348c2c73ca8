/*
 * Holds one costume's inspector data; chanceMin and chanceMax are overwritten by the costume
 * manager to place it on the gatcha range.
 */
using UnityEngine;

public class TG_Costume : MonoBehaviour
{
	public string id;
	public string name;
	public string desc;
	public string languageID;
	public int priceInGame;
	public string priceReal;
	public bool randomHero;
	public bool isEventHero;
	public int chanceMin;
	public int chanceMax;
	public int chance = 1;	
	public GameObject costumeSelectionPrefab;
	public GameObject costumePrefab;
	public string inappID;
	public bool isLocked = true;
}
