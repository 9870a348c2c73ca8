/*
 * Keeps the hostage list as a scene singleton and answers lookups on it. Awake copies every
 * hostage not flagged isLocked into unlockedHostages once. Later changes to isLocked are seen by
 * the methods that scan allHostages, but not by IdInsideUnlockedHostages.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_HostageManager : MonoBehaviour
{
	public static TG_HostageManager instance;
	public List<TG_Hostage> allHostages;
	public List<TG_Hostage> unlockedHostages;

	private void Awake() 
	{

		if (instance != null) {
			Destroy(instance);
		}
		instance = this;

		unlockedHostages = new List<TG_Hostage>();
		int totalAllHostage = allHostages.Count;
		for ( int i = 0; i < totalAllHostage; i++) {
			TG_Hostage hostage = allHostages[i];
			if ( !hostage.isLocked ) {
				unlockedHostages.Add(hostage);
			}
		}
	}

	public TG_Hostage FindLockedHostage()
	{
		int totalAllHostage = allHostages.Count;
		for ( int i = 0; i < totalAllHostage; i++) {
			TG_Hostage hostage = allHostages[i];
			if ( hostage.isLocked ) {
				return hostage;
			}
		}
		return null;
	}

	/// <summary>
	/// Joins the ids of unlocked hostages with commas in list order, such as "a,b", and returns an
	/// empty string when none is unlocked.
	/// </summary>
	public string FindUnlockedHostageToString() 
	{
		string res = string.Empty;
		
		int counter = 0;
		int totalAllHostage = allHostages.Count;
		for ( int i = 0; i < totalAllHostage; i++) {
			TG_Hostage hostage = allHostages[i];
			if ( !hostage.isLocked ) {
				if ( counter == 0 ) {
					res = hostage.id;
				}
				else {
					res += "," + hostage.id;
				}
				counter ++;
			}
		}

		return res;
	}

	/// <summary>
	/// Keeps overwriting res, so the unlocked hostage latest in allHostages wins; with none
	/// unlocked, the first hostage is returned.
	/// </summary>
	public TG_Hostage FindLastUnlockedHostage() 
	{
		int totalAllHostage = allHostages.Count;
		TG_Hostage res = null;

		for ( int i = 0; i < totalAllHostage; i++) {
			TG_Hostage hostage = allHostages[i];
			if ( !hostage.isLocked ) {
				res = hostage;
			}
		}

		if ( res == null ) {
			res = allHostages[0];
		}

		return res;
	}

	/// <summary>
	/// Matches by id rather than by reference, so a different object with the same id finds the
	/// same index.
	/// </summary>
	public int FindIndexHostage(TG_Hostage selectedHostage)
	{
		int totalAllHostage = allHostages.Count;
		for ( int i = 0; i < totalAllHostage; i++) {
			TG_Hostage hostage = allHostages[i];
			if ( hostage.id == selectedHostage.id ) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Uniform pick over all hostages, locked or not.
	/// </summary>
	public TG_Hostage GetRandomHostage()
	{
		int totalAllHostage = allHostages.Count;
		int rand = Random.Range(0 , totalAllHostage);

		return allHostages[rand];
	}

	/// <summary>
	/// Returns the position within unlockedHostages, not within allHostages, or -1 when the id is
	/// absent.
	/// </summary>
	public int IdInsideUnlockedHostages(string id)
	{
		int totalUnlockedHostage = unlockedHostages.Count;
		for ( int i = 0; i < totalUnlockedHostage; i++) {
			TG_Hostage hostage = unlockedHostages[i];
			if ( id == hostage.id ) {
				return i;
			}
		}
		return -1;
	}

	public TG_Hostage FindHostageWithID(string id)
	{
		int total = allHostages.Count;
		TG_Hostage curHostage;
		for ( int i = 0; i < total; ++i ) {
			curHostage = allHostages[i];
			if (id == curHostage.id ) {
				return curHostage;
			}
		}
		return null;
	}
}
