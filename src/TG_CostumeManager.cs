/*
 * Keeps the game's costume lists as a scene singleton and answers lookups on them. Awake creates
 * the locked and unlocked lists empty and lays the gatchable costumes out on weighted ranges.
 * Those two lists are filled from each costume's isLocked flag only when a level loads or
 * UnlockAllCostumes runs. Gatcha draws pick from the ranges while skipping the previous result,
 * and several query methods serialize or count unlocked costumes by scanning allCostumes directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TG_CostumeManager : MonoBehaviour
{
	public static TG_CostumeManager instance = null;
	public List<TG_Costume> unlockedCostumes;
	public List<TG_Costume> lockedCostume;

	// ALL AVAIABLE COSTUME CONFIGURATION
	public List<TG_Costume> allCostumes;
	public List<TG_Costume> gathacableCostumes;
	public TG_Costume selectedCostume;
	private TG_Costume lastCostumeReceived; // this will preventing gotcha give the same hero as before

	private int gathcaTotalChance;

	/// <summary>
	/// The earlier instance's component is destroyed and the static reference then points at the
	/// newest one.
	/// </summary>
	void Awake()
	{
		if (instance != null)
		{
			Destroy(instance);
		}
		instance = this;

		unlockedCostumes = new List<TG_Costume>();
		lockedCostume = new List<TG_Costume>();
		// Ranges are computed once here, so chance values changed later are not picked up.
		InitGatchableCostume();
	}

	void OnLevelWasLoaded()
	{
		// UPDATE CHARACTER UNLOCK STATUS
		PoolCostumeByStatus();
	}

	/// <summary>
	/// Rebuilds both lists from scratch, so each costume ends up in exactly one of them.
	/// </summary>
	private void PoolCostumeByStatus() 
	{
		lockedCostume.Clear();
		unlockedCostumes.Clear();

		int totalAllCostumes = allCostumes.Count;
		for (int i = 0; i < totalAllCostumes; i++) {
			if ( allCostumes[i].isLocked ) {
				lockedCostume.Add(allCostumes[i]);
			}
			else if ( !allCostumes[i].isLocked ) {
				unlockedCostumes.Add(allCostumes[i]);
			}
		}
	}

	public int FindTotalUnlockedCostume() 
	{
		int totalAllCostumes = allCostumes.Count;
		int totalUnlockedCostume = 0;

		// Starts at index 2, so the first two entries of allCostumes are never counted.
		for ( int i = 2; i < totalAllCostumes; ++i ) {
			TG_Costume costume = allCostumes[i];
			if ( !costume.isLocked ) {
				totalUnlockedCostume++;
			}
		}
		return totalUnlockedCostume;
	}

	public List<TG_Costume> GetUnlockedCostumes()
	{
		List<TG_Costume> listCostumes = new List<TG_Costume>();
		int totalAllCostumes = allCostumes.Count;

		
		// Uses the same index-2 start as FindTotalUnlockedCostume, so that count and this list
		// agree.
		for ( int i = 2; i < totalAllCostumes; ++i ) {
			TG_Costume costume = allCostumes[i];
			if ( !costume.isLocked ) {
				listCostumes.Add(costume);
			}
		}
		return listCostumes;
	}

	/// <summary>
	/// Builds a comma-joined list of id#health for unlocked costumes, where "unlockAll" and
	/// "random" always get 0 instead of a health query. Unlocked a and random give "a#h,random#0",
	/// with h from GetHeroHealthById. With no unlocked costume the result is an empty string.
	/// </summary>
	public string FindUnlockedCustomeToString()
	{
		string res = string.Empty;
		
		int counter = 0;
		int totalAllCostumes = allCostumes.Count;
		for ( int i = 0; i < totalAllCostumes; ++i ) {
			TG_Costume costume = allCostumes[i];
			if ( !costume.isLocked ) {

				// first Costume
				if ( counter == 0 ) {
					if ( costume.id == "unlockAll" ) {
						res = costume.id + "#0";
					}
					else if ( costume.id == "random" ) {
						res = costume.id + "#0";
					}
					else {
						res = costume.id + "#" + TG_HqManager.instance.trainingManger.GetHeroHealthById(costume.id);
					}
				}
				// other costume
				else {

					if ( costume.id == "unlockAll" ) {
						res += "," + costume.id + "#0";
					}
					else if ( costume.id == "random" ) {
						res += "," + costume.id + "#0";
					}
					else {
						res += "," + costume.id + "#" + TG_HqManager.instance.trainingManger.GetHeroHealthById(costume.id);
					}
				}

				counter ++;
			}
		}


		return res;

	}

	/// <summary>
	/// Gives each costume the half-open range [chanceMin, chanceMax) on a running total. For
	/// chances 1, 3, 2 the ranges are [0,1), [1,4) and [4,6), and the total is 6.
	/// </summary>
	private void InitGatchableCostume() 
	{
		int chanceMin = 0;
		int totalGatchableCostume = gathacableCostumes.Count;

		TG_Costume costume;
		for ( int i = 0; i < totalGatchableCostume; ++i ) {
			costume = gathacableCostumes[i];

			costume.chanceMin = chanceMin;
			chanceMin += costume.chance;
			costume.chanceMax = chanceMin;	
		}
		
		gathcaTotalChance = chanceMin;
	}

	public TG_Costume GetRandomGatchaCostume() 
	{
		// Integer Range excludes the top, so rand lies in [0, total); with ranges [0,1), [1,4) and
		// [4,6), a roll of 3 selects the second costume.
		int rand = UnityEngine.Random.Range(0, gathcaTotalChance);
        int totalGatchableCostume = gathacableCostumes.Count;

        TG_Costume costume;
        for (int i = 0; i < totalGatchableCostume; ++i)
        {
            costume = gathacableCostumes[i];
            // The last result's range matches nothing, so a roll landing in it finds no costume in
            // this loop.
            if(costume == lastCostumeReceived) {
                continue;
            }
		    if ( rand >= costume.chanceMin && rand < costume.chanceMax ) {
                lastCostumeReceived = costume;
				return costume;				
			}
		}
		
		// Uniform pick over all gatchable costumes; it can repeat the last one and does not update
		// lastCostumeReceived.
		rand = UnityEngine.Random.Range(0, totalGatchableCostume);
		return gathacableCostumes[rand];
	}


	/// <summary>
	/// Picks uniformly among gatchable costumes that are still locked, ignoring their chance
	/// weights.
	/// </summary>
	public TG_Costume GetSpecialGatchaCostume() 
	{
		List<TG_Costume> customCostumeList = new List<TG_Costume>();

		for (int i = 0; i < gathacableCostumes.Count; i++) {
			if(gathacableCostumes[i].isLocked){
				customCostumeList.Add(gathacableCostumes[i]);
			}
		}			
		int rand = UnityEngine.Random.Range(0, customCostumeList.Count);

		return customCostumeList[rand];
	}

	/// <summary>
	/// Counts the same locked gatchable set that GetSpecialGatchaCostume picks from.
	/// </summary>
	public int GetTotalAvaiableCostume()
	{

		List<TG_Costume> customCostumeList = new List<TG_Costume>();

		for (int i = 0; i < gathacableCostumes.Count; i++) {
			if(gathacableCostumes[i].isLocked){
				customCostumeList.Add(gathacableCostumes[i]);
			}
		}			

		return customCostumeList.Count;
	}


	public TG_Costume FindCostumeWithID(string id) 
	{
		int totalAllCostumes = allCostumes.Count;
		for ( int i = 0; i < totalAllCostumes; ++i) {
			TG_Costume costume = allCostumes[i];
			if (id == costume.id) {
				return costume;
			}
		}
		return null;
	}

	public TG_Costume FindCostumeWithInAppID(string inappID) {
		int totalAllCostumes = allCostumes.Count;
		for ( int i = 0; i < totalAllCostumes; ++i) {
			TG_Costume costume = allCostumes[i];
			if (inappID == costume.inappID) {
				return costume;
			}
		}
		return null;
	}

	public int FindIndexCostumeWithID(string id) {
		int totalAllCostumes = allCostumes.Count;
		for ( int i = 0; i < totalAllCostumes; ++i) {
			TG_Costume costume = allCostumes[i];
			if (id == costume.id) {
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Event heroes stay locked, and each costume unlocked here is moved between the lists without
	/// creating duplicates.
	/// </summary>
	public void UnlockAllCostumes() {
		for ( int i = 0; i < allCostumes.Count; i++) {

			if ( allCostumes[i].isLocked&&!allCostumes[i].isEventHero ) {
				allCostumes[i].isLocked = false;

				if ( lockedCostume.Contains(allCostumes[i]) ) {
					lockedCostume.Remove(allCostumes[i]);
				}
				
				if ( !unlockedCostumes.Contains(allCostumes[i]) ) {
					unlockedCostumes.Add(allCostumes[i]);
				}
			}
		}
	}

	/// <summary>
	/// Counts entries of allCostumes whose id is neither "random" nor "unlockAll", locked or not.
	/// </summary>
	public int GetRealAllCostume()
	{
		int res = 0;
		for ( int i = 0; i < allCostumes.Count; i++) {
			if (allCostumes[i].id != "random" && allCostumes[i].id != "unlockAll" ) {
				res++;
			}
		}
		return res;
	}
	
	/// <summary>
	/// Reads unlockedCostumes, so it reflects only the last level load or UnlockAllCostumes call,
	/// not later isLocked changes.
	/// </summary>
	public int GetRealUnlockedCostume()
	{
		int res = 0;
		for ( int i = 0; i < unlockedCostumes.Count; i++) {
			if (unlockedCostumes[i].id != "random" && unlockedCostumes[i].id != "unlockAll" ) {
				res++;
			}
		}
		return res;
	}
}
