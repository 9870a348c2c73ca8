using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using SmartLocalization;

/// <summary>
/// Persists one game-data object by binary-serializing a one-element list to data.tg under
/// Application.persistentDataPath. TG_DataFunction saves and loads preference data on every Save
/// and Load call. isDataLoaded gates writing, so Save writes the file only after Load has succeeded
/// or found no file.
/// </summary>
public static class TG_SaveLoad
{
	public static List<TG_GameData> savedGames = new List<TG_GameData>();
	public static bool isDataLoaded = false;
	
	public static void Save()
	{
		if(isDataLoaded)
		{
			//update game data
			TG_DataFunction.instance.SaveAll();

			//update savedGames
			savedGames.Clear();
			// The list always holds exactly one entry, the current game data, which Load reads
			// back at index 0.
			savedGames.Add(TG_DataFunction.instance.gameData);

			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Create(Application.persistentDataPath + "/data.tg");

			bf.Serialize(file, savedGames);
			file.Close();
		}
		else
		{
			Debug.LogWarning("no data loaded, can't save data");
		}

		TG_DataFunction.instance.SavePref();
    }
	public static void Load()
	{
		if (File.Exists(Application.persistentDataPath + "/data.tg"))
		{
			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				using (FileStream file = File.Open(Application.persistentDataPath + "/data.tg", FileMode.Open))
				{
					savedGames = (List<TG_GameData>)bf.Deserialize(file);
				}

				TG_DataFunction.instance.gameData = savedGames[0];
				TG_DataFunction.instance.gameData.Init();
				TG_DataFunction.instance.LoadAll();

				isDataLoaded = true;
			}
			catch(SerializationException E)
			{
				// On this path isDataLoaded stays false, so later Save calls skip writing data.tg
				// and leave the unreadable file as it is.
				MobileNativeDialog dialog = new MobileNativeDialog ("Load Data Failed !", E.Message +
				                                                    " , please SCREENSHOOT this and send image to support@studio.example");
				Debug.LogWarning(E.Message + " - " + dialog.ToString());
			}

		}
		else
		{
			// With no file yet, saving is still allowed, so the first Save creates data.tg.
			isDataLoaded = true;
			Debug.LogWarning("No data found");

		}

		TG_DataFunction.instance.LoadPref();
	}

	public static void ResetData()
	{
		//delete the PlayerPrefs
		PlayerPrefs.DeleteAll();
		Debug.LogWarning("Data Deleted !!");

		//delete the data.tg
		File.Delete(Application.persistentDataPath + "/data.tg");

		// isDataLoaded is left unchanged, and the fresh data reaches TG_DataFunction through
		// LoadAll.
		TG_DataFunction.instance.gameData = new TG_GameData();

		TG_DataFunction.instance.LoadAll();
	}
}
