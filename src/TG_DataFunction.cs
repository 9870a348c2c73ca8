using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Keeps the progress: gameData is what TG_SaveLoad writes to data.tg. SaveAll copies into it
/// what the managers hold, and LoadAll puts it back. The settings live in PlayerPrefs, and the
/// same data is kept online for the signed-in player. It loads in Awake, so its object is
/// woken after the managers it fills and before TG_Initializer (which creates the chosen hero).
/// </summary>
public class TG_DataFunction : MonoBehaviour
{
	public static TG_DataFunction instance;

	public TG_GameData gameData;

	// PlayerPrefs keys of the small settings.
	public const string languageKey = "language";
	public const string soundKey = "sound";
	public const string tutorialKey = "tutorial";

	// PlayerPrefs are only written once they have been read, so a save before the load keeps them.
	private bool prefsLoaded;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(instance);
		}
		instance = this;

		gameData = new TG_GameData();
		TG_SaveLoad.Load();
	}

	/// <summary>
	/// The timers count down in real time, also while the game is paused, and stop at 0.
	/// </summary>
	void Update()
	{
		CountDownTimers(Time.unscaledDeltaTime);
	}

	private void CountDownTimers(float dt)
	{
		gameData.dailyRewardTime = CountDown(gameData.dailyRewardTime, dt);
		gameData.giftTime = CountDown(gameData.giftTime, dt);
		gameData.skipTime = CountDown(gameData.skipTime, dt);
	}

	private float CountDown(float time, float dt)
	{
		time -= dt;
		if (time < 0)
		{
			time = 0;
		}
		return time;
	}

	public void SaveAll()
	{
		TG_GameData data = gameData;
		data.saveTime = DateTime.Now;

		TG_Statistic statistic = TG_Statistic.instance;
		data.jumpTimes = statistic.jumpTimes;
		data.distanceLast = statistic.distanceLast;
		data.distanceTotal = statistic.distanceTotal;
		data.distanceBest = statistic.distanceBest;
		data.destinationCounter = statistic.destinationCounter;
		data.coinTotal = statistic.coinTotal;
		data.coinWallet = statistic.coinWallet;
		data.gem = statistic.gem;
		data.enemyKilledTotal = statistic.enemyKilledTotal;
		data.getPowerUpTotal = statistic.getPowerUpTotal;
		data.randomHero = statistic.randomHero;

		TG_CostumeManager costumes = TG_CostumeManager.instance;
		data.unlockedCostumes.Clear();
		foreach (TG_Costume costume in costumes.allCostumes)
		{
			if (!costume.isLocked)
			{
				data.unlockedCostumes.Add(costume.id);
			}
		}
		if (costumes.selectedCostume != null)
		{
			data.selectedCostume = costumes.selectedCostume.id;
		}

		data.unlockedHostages.Clear();
		foreach (TG_Hostage hostage in TG_HostageManager.instance.allHostages)
		{
			if (!hostage.isLocked)
			{
				data.unlockedHostages.Add(hostage.id);
			}
		}

		data.challenges.Clear();
		foreach (TG_Challenge challenge in TG_ChallengeManager.instance.allChallenges)
		{
			TG_GameData.ChallengeData saved = new TG_GameData.ChallengeData();
			saved.completed = challenge.completed;
			saved.distanceTotalCounter = challenge.distanceTotalCounter;
			saved.collectCoinTotalCounter = challenge.collectCoinTotalCounter;
			saved.killEnemyTotalCounter = challenge.killEnemyTotalCounter;
			saved.getPowerUpTotalCounter = challenge.getPowerUpTotalCounter;
			saved.jumpTotalCounter = challenge.jumpTotalCounter;
			data.challenges.Add(saved);
		}

		TG_HqManager hq = TG_HqManager.instance;
		data.trainingDatas = hq.trainingManger.trainingDatas;
		data.powerupData = hq.powerupManager.powerupData;
		data.hqBuildingsData = hq.buildingManager.hqBuildingsData;
		data.itemsData = hq.itemShopManager.itemsData;
		data.isNewEvent = hq.isNewEvent;

		TG_MobileManager mobile = TG_MobileManager.instance;
		data.asked = mobile.asked;
		data.oldDeviceID = mobile.oldDeviceID;
		data.rateCounter = mobile.rateCounter;
		data.rateCanShow = mobile.rateCanShow;
		data.rateDone = mobile.rateDone;
	}

	/// <summary>
	/// The timers and the training ran on while the game was closed: the time since the save comes
	/// off them.
	/// </summary>
	public void LoadAll()
	{
		TG_GameData data = gameData;
		float closedTime = (float)(DateTime.Now - data.saveTime).TotalSeconds;
		CountDownTimers(closedTime);

		TG_Statistic statistic = TG_Statistic.instance;
		statistic.jumpTimes = data.jumpTimes;
		statistic.distanceLast = data.distanceLast;
		statistic.distanceTotal = data.distanceTotal;
		statistic.distanceBest = data.distanceBest;
		statistic.destinationCounter = data.destinationCounter;
		statistic.coinTotal = data.coinTotal;
		statistic.coinWallet = data.coinWallet;
		statistic.gem = data.gem;
		statistic.enemyKilledTotal = data.enemyKilledTotal;
		statistic.getPowerUpTotal = data.getPowerUpTotal;
		statistic.randomHero = data.randomHero;
		statistic.CalculateCurrentDestination();

		// Costumes and hostages are only ever unlocked, so a saved unlock is applied and the
		// others keep the scene's setting.
		TG_CostumeManager costumes = TG_CostumeManager.instance;
		costumes.unlockedCostumes.Clear();
		costumes.lockedCostume.Clear();
		foreach (TG_Costume costume in costumes.allCostumes)
		{
			if (data.unlockedCostumes.Contains(costume.id))
			{
				costume.isLocked = false;
			}
			if (costume.isLocked)
			{
				costumes.lockedCostume.Add(costume);
			}
			else
			{
				costumes.unlockedCostumes.Add(costume);
			}
		}
		TG_Costume selected = costumes.FindCostumeWithID(data.selectedCostume);
		if (selected != null)
		{
			costumes.selectedCostume = selected;
		}

		TG_HostageManager hostages = TG_HostageManager.instance;
		foreach (TG_Hostage hostage in hostages.allHostages)
		{
			if (data.unlockedHostages.Contains(hostage.id))
			{
				hostage.isLocked = false;
				if (!hostages.unlockedHostages.Contains(hostage))
				{
					hostages.unlockedHostages.Add(hostage);
				}
			}
		}

		// TG_ChallengeManager fills its slots from these in its Start.
		TG_ChallengeManager challenges = TG_ChallengeManager.instance;
		int count = Math.Min(data.challenges.Count, challenges.allChallenges.Count);
		for (int i = 0; i < count; i++)
		{
			TG_Challenge challenge = challenges.allChallenges[i];
			TG_GameData.ChallengeData saved = data.challenges[i];
			challenge.completed = saved.completed;
			challenge.distanceTotalCounter = saved.distanceTotalCounter;
			challenge.collectCoinTotalCounter = saved.collectCoinTotalCounter;
			challenge.killEnemyTotalCounter = saved.killEnemyTotalCounter;
			challenge.getPowerUpTotalCounter = saved.getPowerUpTotalCounter;
			challenge.jumpTotalCounter = saved.jumpTotalCounter;
		}

		// The headquarters' lists are settings and progress together: saved lists replace them.
		TG_HqManager hq = TG_HqManager.instance;
		if (data.trainingDatas.Count > 0)
		{
			hq.trainingManger.trainingDatas = data.trainingDatas;
		}
		if (data.powerupData.Count > 0)
		{
			hq.powerupManager.powerupData = data.powerupData;
		}
		if (data.hqBuildingsData.Count > 0)
		{
			hq.buildingManager.hqBuildingsData = data.hqBuildingsData;
		}
		if (data.itemsData.Count > 0)
		{
			hq.itemShopManager.itemsData = data.itemsData;
		}
		hq.isNewEvent = data.isNewEvent;
		hq.trainingManger.CountDown(closedTime);

		TG_MobileManager mobile = TG_MobileManager.instance;
		mobile.asked = data.asked;
		mobile.oldDeviceID = data.oldDeviceID;
		mobile.rateCounter = data.rateCounter;
		mobile.rateCanShow = data.rateCanShow;
		mobile.rateDone = data.rateDone;
	}

	private void ApplySound(bool soundOn)
	{
		TG_SoundManager sound = TG_SoundManager.instance;
		if (sound == null)
		{
			return;
		}
		if (!soundOn && sound.isSoundOn)
		{
			sound.MuteAll();
		}
		else if (soundOn && !sound.isSoundOn)
		{
			sound.EnableAll();
		}
	}

	public void SavePref()
	{
		if (!prefsLoaded)
		{
			return;
		}
		if (TG_LanguageManager.instance != null)
		{
			PlayerPrefs.SetString(languageKey, TG_LanguageManager.instance.languageID);
		}
		if (TG_SoundManager.instance != null)
		{
			PlayerPrefs.SetInt(soundKey, TG_SoundManager.instance.isSoundOn ? 1 : 0);
		}
		if (TG_GameManager.instance != null)
		{
			PlayerPrefs.SetInt(tutorialKey, TG_GameManager.instance.tutorialOn ? 1 : 0);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// With no language saved yet (the first start), the system's language is taken.
	/// </summary>
	public void LoadPref()
	{
		prefsLoaded = true;
		if (TG_GameManager.instance != null && PlayerPrefs.HasKey(tutorialKey))
		{
			TG_GameManager.instance.tutorialOn = PlayerPrefs.GetInt(tutorialKey) == 1;
		}
		if (PlayerPrefs.HasKey(soundKey))
		{
			ApplySound(PlayerPrefs.GetInt(soundKey) == 1);
		}
		if (TG_LanguageManager.instance != null)
		{
			string language = PlayerPrefs.GetString(languageKey, string.Empty);
			if (language == string.Empty)
			{
				TG_LanguageManager.instance.SetDefaultLanguage();
			}
			else
			{
				TG_LanguageManager.instance.SetManualLanguage(language);
			}
		}
	}

	/// <summary>
	/// Sends the progress of the signed-in player to the game's server. Like the file, it is not
	/// written before the progress has been loaded.
	/// </summary>
	public void SaveOnline()
	{
		TG_MobileManager mobile = TG_MobileManager.instance;
		if (!TG_SaveLoad.isDataLoaded || mobile == null || !mobile.connected || string.IsNullOrEmpty(mobile.playerID))
		{
			return;
		}
		SaveAll();
		StartCoroutine(DoSaveOnline(mobile.basePhpUrl, mobile.playerID, Serialize(gameData)));
	}

	IEnumerator DoSaveOnline(string baseUrl, string playerID, string data)
	{
		WWWForm form = new WWWForm();
		form.AddField("playerID", playerID);
		form.AddField("data", data);
		WWW download = new WWW(baseUrl + "/SaveData.php", form);
		yield return download;
		if (download.error != null)
		{
			Debug.Log("save online error: " + download.error);
		}
	}

	/// <summary>
	/// Takes the signed-in player's progress from the game's server ("none" when there is none)
	/// and applies it, then closes the hero selection's loading panel if it waits on it.
	/// </summary>
	public void LoadOnline()
	{
		TG_MobileManager mobile = TG_MobileManager.instance;
		if (mobile == null || string.IsNullOrEmpty(mobile.playerID))
		{
			ReleaseWaiting();
			return;
		}
		StartCoroutine(DoLoadOnline(mobile.basePhpUrl, mobile.playerID));
	}

	IEnumerator DoLoadOnline(string baseUrl, string playerID)
	{
		WWWForm form = new WWWForm();
		form.AddField("playerID", playerID);
		WWW download = new WWW(baseUrl + "/LoadData.php", form);
		yield return download;
		if (download.error != null)
		{
			Debug.Log("load online error: " + download.error);
		}
		else if (download.text != "none")
		{
			try
			{
				TG_GameData data = Deserialize(download.text);
				data.Init();
				gameData = data;
				LoadAll();
			}
			catch (Exception e)
			{
				Debug.LogWarning("online data could not be read: " + e.Message);
			}
		}
		ReleaseWaiting();
	}

	private void ReleaseWaiting()
	{
		if (TG_HeroSelectionScreen.instance == null)
		{
			return;
		}
		TG_ContentScroll contentScroll = TG_HeroSelectionScreen.instance.contentScroll;
		if (contentScroll != null && contentScroll.loadingPanelGO.activeSelf)
		{
			contentScroll.SetAllCostumeActive(true);
			contentScroll.loadingPanelGO.SetActive(false);
		}
	}

	// Online the data travels as text: the BinaryFormatter bytes in base64.
	private static string Serialize(TG_GameData data)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			new BinaryFormatter().Serialize(stream, data);
			return Convert.ToBase64String(stream.ToArray());
		}
	}

	private static TG_GameData Deserialize(string text)
	{
		using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(text)))
		{
			return (TG_GameData)new BinaryFormatter().Deserialize(stream);
		}
	}
}
