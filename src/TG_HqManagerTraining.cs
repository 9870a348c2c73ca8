using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hero training of the headquarters. One hero trains at a time: UpgradeHero pays the price of
/// the level at index currentLevel and starts its timer; when the timer has run down to zero the
/// level is raised. A hero's health in the run is its training level.
/// </summary>
[Serializable]
public class TG_HqManagerTraining
{
	// In the order of TG_CostumeManager.allCostumes from index 2 (the heroes after "unlockAll"
	// and "random"), as TG_HqTraining's sprites expect.
	public List<TrainingData> trainingDatas = new List<TrainingData>
	{
		new TrainingData { id = "hero1", name = "Hero 1", isLocked = false, maxLevel = 3, trainDuration = new float[] { 60f, 300f, 900f }, trainingPrice = new int[] { 500, 1500, 3000 }, trainingPriceType = PriceType.COIN, instanPrice = new int[] { 5, 15, 30 } },
		new TrainingData { id = "hero2", name = "Hero 2", isLocked = true, maxLevel = 3, trainDuration = new float[] { 60f, 300f, 900f }, trainingPrice = new int[] { 500, 1500, 3000 }, trainingPriceType = PriceType.COIN, instanPrice = new int[] { 5, 15, 30 } },
		new TrainingData { id = "hero3", name = "Hero 3", isLocked = true, maxLevel = 3, trainDuration = new float[] { 60f, 300f, 900f }, trainingPrice = new int[] { 500, 1500, 3000 }, trainingPriceType = PriceType.COIN, instanPrice = new int[] { 5, 15, 30 } },
		new TrainingData { id = "hero4", name = "Hero 4", isLocked = true, maxLevel = 3, trainDuration = new float[] { 60f, 300f, 900f }, trainingPrice = new int[] { 500, 1500, 3000 }, trainingPriceType = PriceType.COIN, instanPrice = new int[] { 5, 15, 30 } },
		new TrainingData { id = "hero5", name = "Hero 5", isLocked = true, maxLevel = 3, trainDuration = new float[] { 120f, 600f, 1800f }, trainingPrice = new int[] { 10, 25, 50 }, trainingPriceType = PriceType.GEM, instanPrice = new int[] { 5, 15, 30 } },
		new TrainingData { id = "hero6", name = "Hero 6", isLocked = true, maxLevel = 3, trainDuration = new float[] { 120f, 600f, 1800f }, trainingPrice = new int[] { 10, 25, 50 }, trainingPriceType = PriceType.GEM, instanPrice = new int[] { 5, 15, 30 } }
	};

	/// <summary>
	/// Time left for the hero in training, 0 when nobody trains.
	/// </summary>
	public float currentTrainingTime
	{
		get
		{
			for (int i = 0; i < trainingDatas.Count; i++)
			{
				if (trainingDatas[i].isUpgrading)
				{
					return trainingDatas[i].currentTrainDuration;
				}
			}
			return 0f;
		}
	}

	/// <summary>
	/// A hero can train once its costume is unlocked.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < trainingDatas.Count; i++)
		{
			TG_Costume costume = TG_CostumeManager.instance.FindCostumeWithID(trainingDatas[i].id);
			if (costume != null)
			{
				trainingDatas[i].isLocked = costume.isLocked;
			}
		}
	}

	public bool IsSomeoneUpgrading()
	{
		for (int i = 0; i < trainingDatas.Count; i++)
		{
			if (trainingDatas[i].isUpgrading)
			{
				return true;
			}
		}
		return false;
	}

	public TrainingData GetHeroById(string id)
	{
		for (int i = 0; i < trainingDatas.Count; i++)
		{
			if (trainingDatas[i].id == id)
			{
				return trainingDatas[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Health points in the run: the levels trained. Heroes without training have 0.
	/// </summary>
	public int GetHeroHealthById(string id)
	{
		TrainingData data = GetHeroById(id);
		if (data == null)
		{
			return 0;
		}
		return data.currentLevel;
	}

	/// <summary>
	/// Refused (false) for an unknown or locked hero, at max level, while anyone trains, or when
	/// the wallet is short (coins for PriceType.COIN, gems otherwise).
	/// </summary>
	public bool UpgradeHero(string id)
	{
		TrainingData data = GetHeroById(id);
		if (data == null || data.isLocked || data.currentLevel >= data.maxLevel || IsSomeoneUpgrading())
		{
			return false;
		}
		if (!TG_HqManager.Pay(data.trainingPriceType, data.trainingPrice[data.currentLevel]))
		{
			return false;
		}
		data.isUpgrading = true;
		data.currentTrainDuration = data.trainDuration[data.currentLevel];
		return true;
	}

	/// <summary>
	/// Finishes the level in training at once for its instanPrice in gems; false when the hero is
	/// not training or the gems are short.
	/// </summary>
	public bool InstantUpgrade(string id)
	{
		TrainingData data = GetHeroById(id);
		if (data == null || !data.isUpgrading)
		{
			return false;
		}
		if (!TG_HqManager.Pay(PriceType.GEM, data.instanPrice[data.currentLevel]))
		{
			return false;
		}
		FinishTraining(data);
		return true;
	}

	/// <summary>
	/// Called every frame by TG_HqManager with the unscaled time. The timer stays at zero for one
	/// frame before the level is raised, so the screens see it run out.
	/// </summary>
	public void CountDown(float deltaTime)
	{
		for (int i = 0; i < trainingDatas.Count; i++)
		{
			TrainingData data = trainingDatas[i];
			if (data.isUpgrading)
			{
				if (data.currentTrainDuration <= 0f)
				{
					FinishTraining(data);
					TG_HqManager.instance.isNewEvent = true;
				}
				else
				{
					data.currentTrainDuration = Mathf.Max(0f, data.currentTrainDuration - deltaTime);
				}
			}
		}
	}

	private void FinishTraining(TrainingData data)
	{
		data.isUpgrading = false;
		data.currentTrainDuration = 0f;
		data.currentLevel++;
	}
}
