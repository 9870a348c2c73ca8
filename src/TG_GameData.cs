using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// The progress that is saved (data.tg, and online): plain values and lists only, so the
/// BinaryFormatter can write it. TG_DataFunction.SaveAll fills it from the managers and LoadAll
/// puts it back. The timers are seconds left, counted down by TG_DataFunction, also for the time
/// since saveTime.
/// </summary>
[Serializable]
public class TG_GameData
{
	[Serializable]
	public class ChallengeData
	{
		public bool completed;
		public float distanceTotalCounter;
		public int collectCoinTotalCounter;
		public int killEnemyTotalCounter;
		public int getPowerUpTotalCounter;
		public int jumpTotalCounter;
	}

	// Timers (seconds left).
	public float dailyRewardTime;
	public float giftTime;
	public float skipTime;
	public DateTime saveTime = DateTime.Now;

	// TG_Statistic's lasting counts.
	public int jumpTimes;
	public float distanceLast;
	public float distanceTotal;
	public float distanceBest;
	public float destinationCounter;
	public int coinTotal;
	public int coinWallet;
	public int gem;
	public int enemyKilledTotal;
	public int getPowerUpTotal;
	public bool randomHero;

	// Costumes and hostages, by id.
	[OptionalField]
	public List<string> unlockedCostumes;
	public string selectedCostume;
	[OptionalField]
	public List<string> unlockedHostages;

	// Challenges: one entry per TG_ChallengeManager.allChallenges.
	[OptionalField]
	public List<ChallengeData> challenges;

	// Headquarters.
	[OptionalField]
	public List<TrainingData> trainingDatas;
	[OptionalField]
	public List<PowerupCenterData> powerupData;
	[OptionalField]
	public List<TG_HqBuildingData> hqBuildingsData;
	[OptionalField]
	public List<ItemShopData> itemsData;
	public bool isNewEvent;

	// TG_MobileManager.
	public bool asked;
	public string oldDeviceID = string.Empty;
	public int rateCounter;
	public bool rateCanShow = true;
	public bool rateDone;

	public TG_GameData()
	{
		Init();
	}

	/// <summary>
	/// Makes data saved by an older build whole: lists it did not have ([OptionalField]) become
	/// empty lists.
	/// </summary>
	public void Init()
	{
		if (unlockedCostumes == null) unlockedCostumes = new List<string>();
		if (unlockedHostages == null) unlockedHostages = new List<string>();
		if (challenges == null) challenges = new List<ChallengeData>();
		if (trainingDatas == null) trainingDatas = new List<TrainingData>();
		if (powerupData == null) powerupData = new List<PowerupCenterData>();
		if (hqBuildingsData == null) hqBuildingsData = new List<TG_HqBuildingData>();
		if (itemsData == null) itemsData = new List<ItemShopData>();
	}
}
