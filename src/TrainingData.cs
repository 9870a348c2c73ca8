using System;

/// <summary>
/// One hero's training: currentLevel is the level reached, and while isUpgrading the level at
/// index currentLevel is being trained (its price, duration and instant price are read there).
/// </summary>
[Serializable]
public class TrainingData
{
	public string id;

	public string name;

	public bool isLocked;

	public bool isUpgrading;

	public int currentLevel;

	public int maxLevel;

	public float currentTrainDuration;

	public float[] trainDuration;

	public int[] trainingPrice;

	public PriceType trainingPriceType;

	public int[] instanPrice;
}
