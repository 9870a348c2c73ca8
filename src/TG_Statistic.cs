/*
 * Tracks per-run and lifetime game counters on one component reached through a static reference,
 * and accumulates the run's horizontal travel every frame. InitCurrent zeroes the run counters and
 * recomputes the run's target distance from destinationCounter.
 */
using UnityEngine;

public class TG_Statistic : MonoBehaviour
{
	public static TG_Statistic instance;

	[HideInInspector]
	public int jumpTimes;

	public int jumpTimesCurrent;

	public float destinationInitial = 100f;

	[HideInInspector]
	public float distanceCurrent;

	public float distanceLast;

	[HideInInspector]
	public float distanceTotal;

	public float distanceBest;

	public float destinationCurrent;

	public float destinationCounter;

	public int coinCurrent;

	public int coinTotal;

	public int coinWallet;

	public int gem;

	public int enemyKilledTotal;

	public int enemyKilledCurrent;

	public int getPowerUpTotal;

	public int getPowerUpCurrent;

	public int enemyKilledCountToGetNewHero;

	public int enemyNeededToBeKilledToGetNewHero;

	public bool randomHero;

	public bool isNewsShown;

	[ContextMenu("reset")]
	public void DeletePref()
	{
		PlayerPrefs.DeleteAll();
	}

	private void Awake()
	{
		// A newer instance destroys only the earlier component, not its GameObject, and then takes
		// over the static reference.
		if (instance != null)
		{
			Object.Destroy(instance);
		}
		instance = this;
	}

	public void InitCurrent()
	{
		distanceCurrent = 0f;
		coinCurrent = 0;
		enemyKilledCurrent = 0;
		jumpTimesCurrent = 0;
		getPowerUpCurrent = 0;
		CalculateCurrentDestination();
	}

	public void CalculateCurrentDestination()
	{
		// Each counter step adds half the initial value, so with destinationInitial 100 and
		// destinationCounter 2 the target is 100 + 2 * 100 * 0.5 = 200.
		destinationCurrent = destinationInitial + destinationCounter * destinationInitial * 0.5f;
	}

	private void UpdateDistanceCurrent()
	{
		// When canAddDistance is false, the distance stays frozen at its last value.
		if (TG_StaticVars.instance != null && TG_StaticVars.instance.player != null && TG_StaticVars.instance.canAddDistance)
		{
			if (TG_StaticVars.instance.gameStarted && !TG_StaticVars.instance.tutorialOn)
			{
				// Adds the player's x change since prevPlayerPos, so moving left lowers the total.
				distanceCurrent += TG_StaticVars.instance.player.transform.position.x - TG_StaticVars.instance.prevPlayerPos.x;
			}
			else
			{
				// Before the game starts, or while the tutorial is on, the distance is held at
				// zero.
				distanceCurrent = 0f;
			}
		}
	}

	private void Update()
	{
		UpdateDistanceCurrent();
	}
}
