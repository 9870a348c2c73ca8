/*
 * Holds one hostage's inspector data together with its bonus costume, coin and gem values.
 */
using UnityEngine;

public class TG_Hostage : MonoBehaviour
{	

	public string id;
	public string name;
	public string desc;
	public GameObject hostageSelectionPrefab;
	public string languageID;
	
	[Header ("Hostage Bonus")]
	public TG_Costume bonusCostume;
	public int bonusCoin;
	public int bonusGem;

	[Header ("Hostage Data")]
	public bool isLocked = true;
}
