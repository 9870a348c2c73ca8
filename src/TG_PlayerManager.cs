/*
 * Manages the run's chain of heroes and the leader's timed vehicle power-ups. Init builds the
 * first hero, plus extra heroes from equipped shop items. Every later hero is appended to
 * allPlayers through CreatePlayer. ChangeRole then makes index 0 the leader that the camera and
 * world follow, and each other hero follows the one before it. ShowPowerUpUI rolls a power-up type
 * and pauses on its screen, GivePowerUp applies that type and starts the fuel bar, Update drains
 * the bar, and PutPowerUpOff ends the vehicle. While the leader flies or rides the plane, coin
 * columns and air obstacles are laid ahead of it, continuing from coinXCounter.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class TG_PlayerManager : MonoBehaviour
{
	public int maxHeroes = 5;

	/// <summary>
	/// Seconds of counted time the fuel bar lasts. Type 2 counts at half rate, so it lasts twice as
	/// long, and GivePowerUp overwrites this value for type 4.
	/// </summary>
	public float powerUpTime = 10f;

	/// <summary>
	/// Set by Awake to the newest instance, so other scripts reach the manager through this field.
	/// </summary>
	public static TG_PlayerManager instance;

	/// <summary>
	/// The current leader, kept by ChangeRole so it can tell when index 0 becomes a different hero.
	/// </summary>
	public GameObject mainPlayer;

	public TG_CharacterController mainCharControl;

	public List<GameObject> allPlayers;

	/// <summary>
	/// Leader's hSpeedMax from before the bike, written back to every player when the bike ends.
	/// </summary>
	public float saveMaxSpeed;

	public bool powerUpOn;

	public int powerUpType;

	public float powerUpTimeCounter;

	/// <summary>
	/// Costume of the last hero created, or the one PickRandomCostume chose.
	/// CreateHeroInFrontOfLeader and CreateHeroBehindOfLeader build from it.
	/// </summary>
	public TG_Costume lastCostumePicked;

	/// <summary>
	/// Heroes granted so far, starting at 1 after Init. It scales the kill target in
	/// CalculateEnemyNeededToBeKilledToGetNewHero.
	/// </summary>
	public int heroCounter;

	public bool isTestingPowerup;

	public int powerupCodeTest;

	/// <summary>
	/// Shared by both plane coin spawners and flipped once per column, so the columns zigzag by 2
	/// units across the first batch and the per-frame ones.
	/// </summary>
	private bool coinDownABit;

	/// <summary>
	/// X of the newest coin column. The per-frame spawners add a column only once the spawn edge is
	/// more than 2 units beyond it.
	/// </summary>
	private float coinXCounter;

	/// <summary>
	/// Plane coin columns laid since the last power-up roll. Air obstacles may appear only after
	/// more than 10.
	/// </summary>
	private float obsCounter;

	/// <summary>
	/// Hero created hidden by the last Create... call, waiting for ShowUpNewChar.
	/// </summary>
	private GameObject newChar;

	private void Awake()
	{
		if (instance != null)
		{
			Destroy(instance);
		}
		instance = this;
	}

	private void Update()
	{
		// Type 5 never sets powerUpOn, so it has no fuel timer here.
		if (powerUpOn)
		{
			if (powerUpType == 0 || powerUpType == 1 || powerUpType == 3 || powerUpType == 4)
			{
				powerUpTimeCounter += Time.deltaTime;
			}
			else if (powerUpType == 2)
			{
				// Half rate: with powerUpTime 10, the plane lasts 20 seconds.
				powerUpTimeCounter += Time.deltaTime * 0.5f;
			}
			// For example, a counter of 2.5 of 10 gives 0.75. Overshoot on the last frame is
			// clamped to 0.
			float fuelRatio = 1f - powerUpTimeCounter / powerUpTime;
			if (fuelRatio < 0f)
			{
				fuelRatio = 0f;
			}
			TG_StaticVars.instance.inGameMenuBar.sliderFuel.value = fuelRatio;
			if (powerUpTimeCounter >= powerUpTime)
			{
				powerUpTimeCounter = 0f;
				PutPowerUpOff();
			}
		}
		// Both spawners return at once unless the leader is in the matching mode.
		CreateCoinWhileInPlane();
		CreateCoinWhileFlying();
	}

	/// <summary>
	/// Launches the leader with coins already laid along its path, ends any vehicle power-up, and
	/// uses up the shop boost item when the distance is exactly one of the two boost lengths.
	/// </summary>
	public void MakePlayerFlyOn(float distance)
	{
		mainCharControl.flyDistance = distance;
		CreateCoinWhileStartingFly();
		mainCharControl.FlyOn();
		PutPowerUpOff();
		if (distance == 250f)
		{
			TG_HqManager.instance.itemShopManager.UseItem("Boost 250m");
		}
		else if (distance == 500f)
		{
			TG_HqManager.instance.itemShopManager.UseItem("Boost 500m");
		}
	}

	public void MakePlayerFlyOff()
	{
		mainCharControl.FlyOff();
	}

	/// <summary>
	/// Rolls the power-up and pauses on its screen. GivePowerUp later reads powerUpType, so this
	/// must run first.
	/// </summary>
	public void ShowPowerUpUI()
	{
		// Restarts coin tracking from the current position and delays air obstacles again.
		coinXCounter = 0f;
		obsCounter = 0f;
		if (isTestingPowerup)
		{
			powerUpType = powerupCodeTest;
		}
		else
		{
			// Integer range with an exclusive top: 0 to 5.
			powerUpType = Random.Range(0, 6);
		}
		if (TG_StaticVars.instance.tutorialOn)
		{
			// The tutorial always gives type 1, even in a test roll.
			powerUpType = 1;
		}
		TG_PowerUpUI powerUpUI;
		switch (powerUpType)
		{
			case 0:
				powerUpUI = TG_StaticVars.instance.motorPowerUpUI;
				break;
			case 1:
				powerUpUI = TG_StaticVars.instance.dronePowerUpUI;
				break;
			case 2:
				powerUpUI = TG_StaticVars.instance.planePowerUpUI;
				// Lays the plane's first coins now, while time is paused.
				CreateCoinWhileStartingPlane();
				break;
			case 3:
				powerUpUI = TG_StaticVars.instance.horseyPowerUpUI;
				break;
			case 4:
				powerUpUI = TG_StaticVars.instance.shootDronePowerUpUI;
				break;
			case 5:
				powerUpUI = TG_StaticVars.instance.ufoPowerUpUI;
				break;
			default:
				// Reached only by a test code outside 0 to 5.
				powerUpUI = TG_StaticVars.instance.planePowerUpUI;
				break;
		}
		powerUpUI.gameObject.SetActive(true);
		TG_StaticVars.instance.PauseTime();
		powerUpUI.uiAnimation.FadeIn();
		TG_SoundManager.instance.PlayPowerUpSound();
	}

	public void ShowExtraLifeUI()
	{
		// The extra hero is placed ahead of the last player position and stays hidden until
		// ShowUpNewChar.
		CreateHeroInFrontOfPos(TG_StaticVars.instance.lastPlayerPos);
		TG_PowerUpUI extraLifeUI = TG_StaticVars.instance.extraLifeUI;
		extraLifeUI.gameObject.SetActive(true);
		TG_StaticVars.instance.PauseTime();
		extraLifeUI.uiAnimation.FadeIn();
		TG_SoundManager.instance.PlayPowerUpSound();
	}

	/// <summary>
	/// Applies the type rolled in ShowPowerUpUI to the leader. Every type except 5 also shows the
	/// fuel bar full and starts the timer that Update drains.
	/// </summary>
	public void GivePowerUp()
	{
		if (powerUpType == 0)
		{
			// A bike taken while one is on keeps the speed saved before the first.
			if (!mainCharControl.bikeOn)
			{
				saveMaxSpeed = mainCharControl.hSpeedMax;
			}
			mainCharControl.PowerupBikeOn();
		}
		else if (powerUpType == 1)
		{
			mainCharControl.PowerupDroneOn();
		}
		else if (powerUpType == 2)
		{
			mainCharControl.PowerupPlaneOn();
		}
		else if (powerUpType == 3)
		{
			mainCharControl.PowerupHorseyOn();
		}
		else if (powerUpType == 4)
		{
			mainCharControl.PowerupShootDroneOn();
			// The shooting drone sets powerUpTime here; the bike, drone, plane and horsey set
			// their own in their On methods.
			powerUpTime = TG_HqManager.instance.powerupManager.GetPowerupValue("Shooting Drone");
		}
		else if (powerUpType == 5)
		{
			mainCharControl.UFOOn();
		}
		if (powerUpType != 5)
		{
			TG_StaticVars.instance.inGameMenuBar.sliderFuelObject.SetActive(true);
			DOTweenAnimation fuelAnimation = TG_StaticVars.instance.inGameMenuBar.sliderFuelObject.GetComponent<DOTweenAnimation>();
			fuelAnimation.DORestartById("fadeIn");
			powerUpOn = true;
			powerUpTimeCounter = 0f;
			TG_StaticVars.instance.inGameMenuBar.sliderFuel.value = 1f;
		}
	}

	/// <summary>
	/// Lays one coin per column, every 2 units, from the leader out to 3.5 world widths ahead. Each
	/// coin sits at y 16 under its own TG_CoinsController parent. With a world width of 10 and a
	/// leader at x, columns run x+2 to x+36, since the check comes before the step. coinXCounter
	/// ends at the last column, so CreateCoinWhileFlying carries on from there.
	/// </summary>
	public void CreateCoinWhileStartingFly()
	{
		if (mainCharControl != null)
		{
			Vector3 position = mainCharControl.transform.position;
			float step = 2f;
			float endX = position.x + TG_StaticVars.instance.worldWidthAccordingToPlayer * 3.5f;
			float baseY = 12f;
			float coinX = position.x;
			float coinY = baseY;
			while (coinX < endX)
			{
				coinX += step;
				coinXCounter = coinX;
				Vector3 coinPos = default(Vector3);
				GameObject coinParent = new GameObject();
				coinParent.name = "coinParent";
				coinParent.AddComponent<TG_CoinsController>();
				// The parent keeps local coordinates, then the world position is set.
				coinParent.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
				coinParent.transform.position = new Vector3(coinX, baseY, 0f);
				int i = 0;
				int coinCount = 1;
				coinY = baseY;
				for (i = 0; i < coinCount; i++)
				{
					string coinName = TG_StaticVars.instance.coinPrefab.name;
					GameObject coin = TG_ObjectPooler.instance.GetGameObject(coinName);
					// Falls back to a new copy when the pool has none.
					if (coin == null)
					{
						coin = Object.Instantiate(TG_StaticVars.instance.coinPrefab);
					}
					coin.name = coinName;
					coinPos.x = coinX;
					// With one coin per column, this puts it at baseY + 4.
					coinY += step * 2f;
					coinPos.y = coinY;
					coin.transform.position = coinPos;
					coin.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
					coin.transform.SetParent(coinParent.transform, true);
					TG_Coin coinScript = coin.GetComponent<TG_Coin>();
					coinScript.Reset();
					coinScript.checkByDistance = true;
				}
			}
		}
	}

	/// <summary>
	/// Lays the plane's first stretch of coins, like CreateCoinWhileStartingFly but with five coins
	/// per column. They sit at y 14, 18, 22, 26 and 30, or 2 lower on every other column.
	/// </summary>
	private void CreateCoinWhileStartingPlane()
	{
		if (mainCharControl != null)
		{
			Vector3 position = mainCharControl.transform.position;
			float step = 2f;
			float endX = position.x + TG_StaticVars.instance.worldWidthAccordingToPlayer * 3.5f;
			float baseY = 10f;
			float coinX = position.x;
			float coinY = baseY;
			while (coinX < endX)
			{
				coinX += step;
				coinXCounter = coinX;
				Vector3 coinPos = default(Vector3);
				GameObject coinParent = new GameObject();
				coinParent.name = "coinParent";
				coinParent.AddComponent<TG_CoinsController>();
				coinParent.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
				coinParent.transform.position = new Vector3(coinX, baseY, 0f);
				int i = 0;
				int coinCount = 5;
				coinY = baseY;
				for (i = 0; i < coinCount; i++)
				{
					string coinName = TG_StaticVars.instance.coinPrefab.name;
					GameObject coin = TG_ObjectPooler.instance.GetGameObject(coinName);
					if (coin == null)
					{
						coin = Object.Instantiate(TG_StaticVars.instance.coinPrefab);
					}
					coin.name = coinName;
					coinPos.x = coinX;
					coinY += step * 2f;
					coinPos.y = coinY;
					if (coinDownABit)
					{
						coinPos.y -= step;
					}
					coin.transform.position = coinPos;
					coin.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
					coin.transform.SetParent(coinParent.transform, true);
					TG_Coin coinScript = coin.GetComponent<TG_Coin>();
					coinScript.Reset();
				}
				coinDownABit = !coinDownABit;
			}
		}
	}

	/// <summary>
	/// Each frame while flying, adds one coin at y 12 once the spawn edge at 3.5 world widths ahead
	/// is more than 2 units past coinXCounter. For example, with the counter at 100, an edge of
	/// 101.5 adds nothing and 102.5 adds a column there.
	/// </summary>
	public void CreateCoinWhileFlying()
	{
		if (mainCharControl == null || !mainCharControl.flyOn)
		{
			return;
		}
		Vector3 position = mainCharControl.transform.position;
		float step = 2f;
		float spawnX = position.x + TG_StaticVars.instance.worldWidthAccordingToPlayer * 3.5f;
		if (!(spawnX - coinXCounter > step))
		{
			return;
		}
		float baseY = 12f;
		float coinY = baseY;
		coinXCounter = spawnX;
		Vector3 coinPos = default(Vector3);
		GameObject coinParent = new GameObject();
		coinParent.name = "coinParent";
		coinParent.AddComponent<TG_CoinsController>();
		coinParent.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
		coinParent.transform.position = new Vector3(spawnX, baseY, 0f);
		int i = 0;
		int coinCount = 1;
		coinY = baseY;
		for (i = 0; i < coinCount; i++)
		{
			string coinName = TG_StaticVars.instance.coinPrefab.name;
			GameObject coin = TG_ObjectPooler.instance.GetGameObject(coinName);
			if (coin == null)
			{
				coin = Object.Instantiate(TG_StaticVars.instance.coinPrefab);
			}
			coin.name = coinName;
			coinPos.x = spawnX;
			coinPos.y = coinY;
			coin.transform.position = coinPos;
			coin.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			coin.transform.SetParent(coinParent.transform, true);
			TG_Coin coinScript = coin.GetComponent<TG_Coin>();
			coinScript.Reset();
			coinScript.checkByDistance = true;
		}
	}

	/// <summary>
	/// Plane counterpart of CreateCoinWhileFlying: five coins per column in the same zigzag as
	/// CreateCoinWhileStartingPlane, plus a chance of an air obstacle.
	/// </summary>
	public void CreateCoinWhileInPlane()
	{
		if (mainCharControl == null || !mainCharControl.planeOn)
		{
			return;
		}
		Vector3 position = mainCharControl.transform.position;
		float step = 2f;
		float spawnX = position.x + TG_StaticVars.instance.worldWidthAccordingToPlayer * 3.5f;
		if (!(spawnX - coinXCounter > step))
		{
			return;
		}
		float baseY = 10f;
		float coinY = baseY;
		coinXCounter = spawnX;
		Vector3 coinPos = default(Vector3);
		GameObject coinParent = new GameObject();
		coinParent.name = "coinParent";
		coinParent.AddComponent<TG_CoinsController>();
		coinParent.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
		coinParent.transform.position = new Vector3(spawnX, baseY, 0f);
		int i = 0;
		int coinCount = 5;
		coinY = baseY;
		for (i = 0; i < coinCount; i++)
		{
			string coinName = TG_StaticVars.instance.coinPrefab.name;
			GameObject coin = TG_ObjectPooler.instance.GetGameObject(coinName);
			if (coin == null)
			{
				coin = Object.Instantiate(TG_StaticVars.instance.coinPrefab);
			}
			coin.name = coinName;
			coinPos.x = spawnX;
			coinY += step * 2f;
			coinPos.y = coinY;
			if (coinDownABit)
			{
				coinPos.y -= step;
			}
			coin.transform.position = coinPos;
			coin.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			coin.transform.SetParent(coinParent.transform, true);
			TG_Coin coinScript = coin.GetComponent<TG_Coin>();
			coinScript.Reset();
		}
		// After more than 10 columns, each new column has a 15% chance of an obstacle at a random
		// height between 16 and 30.
		if (obsCounter > 10f && Random.Range(0f, 10f) < 1.5f)
		{
			Vector3 obstaclePos = new Vector3();
			obstaclePos.x = spawnX;
			obstaclePos.y = Random.Range(baseY + 3f * step, baseY + 10f * step);
			CreateAirObstacle(obstaclePos);
		}
		coinDownABit = !coinDownABit;
		obsCounter += 1f;
	}

	public void CreateAirObstacle(Vector3 pos)
	{
		// An integer range with an exclusive top, so any index of prefabsAir.
		int index = Random.Range(0, TG_ObstacleManager.instance.prefabsAir.Count);
		GameObject prefab = TG_ObstacleManager.instance.prefabsAir[index];
		string prefabName = prefab.name;
		GameObject obstacle = TG_ObjectPooler.instance.GetGameObject(prefabName);
		if (obstacle == null)
		{
			obstacle = Object.Instantiate(prefab);
		}
		obstacle.transform.rotation = Quaternion.identity;
		// Set after parenting so the final world position is exactly pos.
		obstacle.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
		obstacle.transform.position = pos;
	}

	/// <summary>
	/// Drops a hero with the selected costume onto the floor just ahead of pos. Lines are cast from
	/// y 50 down 500 units on the floor layer, starting 1 unit ahead and stepping 1 unit further up
	/// to 100 more times. A hit places the hero 2 above the floor. With no hit, the hero stays at y
	/// 50 at the last x tried.
	/// </summary>
	public void CreateHeroInFrontOfPos(Vector3 pos)
	{
		GameObject hero = CreatePlayer(TG_CostumeManager.instance.selectedCostume);
		Transform heroTransform = hero.transform;
		pos.y = 50f;
		pos.x += 1f;
		pos.z = 0f;
		Vector3 end = pos;
		end.y -= 500f;
		RaycastHit hitInfo;
		bool hitFloor = Physics.Linecast(pos, end, out hitInfo, TG_StaticVars.instance.layerFloor);
		int tries = 0;
		while (tries < 100 && !hitFloor)
		{
			tries++;
			pos.x += 1f;
			end = pos;
			end.y -= 500f;
			hitFloor = Physics.Linecast(pos, end, out hitInfo, TG_StaticVars.instance.layerFloor);
		}
		if (hitInfo.collider != null)
		{
			pos = hitInfo.point;
			pos.y += 2f;
		}
		heroTransform.position = pos;
		// newChar holds only the latest hero, but ShowUpNewChar also reactivates every player, so
		// an earlier hidden one still appears.
		newChar = heroTransform.gameObject;
		newChar.SetActive(false);
		TG_StaticVars.instance.PlayPuffParticleSystem(pos);
		Invoke("ShowUpNewChar", 0.5f);
	}

	/// <summary>
	/// Same floor search as CreateHeroInFrontOfPos, starting 15 ahead of the leader and stepping
	/// 15. The hero is still appended last, so it follows the last player.
	/// </summary>
	public void CreateHeroInFrontOfLeader()
	{
		GameObject hero = CreatePlayer(lastCostumePicked);
		Transform heroTransform = hero.transform;
		Transform leaderTransform = allPlayers[0].transform;
		Vector3 position = leaderTransform.position;
		position.y = 50f;
		position.x += 15f;
		position.z = 0f;
		Vector3 end = position;
		end.y -= 500f;
		RaycastHit hitInfo;
		bool hitFloor = Physics.Linecast(position, end, out hitInfo, TG_StaticVars.instance.layerFloor);
		int tries = 0;
		while (tries < 100 && !hitFloor)
		{
			tries++;
			position.x += 15f;
			end = position;
			end.y -= 500f;
			hitFloor = Physics.Linecast(position, end, out hitInfo, TG_StaticVars.instance.layerFloor);
		}
		if (hitInfo.collider != null)
		{
			position = hitInfo.point;
			position.y += 2f;
		}
		heroTransform.position = position;
		newChar = heroTransform.gameObject;
		newChar.SetActive(false);
		TG_StaticVars.instance.PlayPuffParticleSystem(position);
		Invoke("ShowUpNewChar", 0.5f);
	}

	/// <summary>
	/// Puts the hero 1.5 behind the last player at that player's height, with no floor search.
	/// </summary>
	public void CreateHeroBehindOfLeader()
	{
		GameObject hero = CreatePlayer(lastCostumePicked);
		Transform heroTransform = hero.transform;
		Transform lastTransform = allPlayers[allPlayers.Count - 1].transform;
		Vector3 position = lastTransform.position;
		position.x -= 1.5f;
		position.z = 0f;
		heroTransform.position = position;
		newChar = heroTransform.gameObject;
		newChar.SetActive(false);
		TG_StaticVars.instance.PlayPuffParticleSystem(position);
		Invoke("ShowUpNewChar", 0.5f);
	}

	/// <summary>
	/// Called by Invoke 0.5 seconds after a hero is created, after the puff effect.
	/// </summary>
	private void ShowUpNewChar()
	{
		if (newChar != null)
		{
			newChar.SetActive(true);
		}
		int count = allPlayers.Count;
		for (int i = 0; i < count; i++)
		{
			GameObject player = allPlayers[i];
			if (player != null)
			{
				player.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Ends whichever vehicle flag is checked first. The bike, plane and horsey also burst and make
	/// every player invincible. Type 5 has no branch here. Called when the timer runs out and from
	/// MakePlayerFlyOn.
	/// </summary>
	public void PutPowerUpOff()
	{
		bool makeInvincible = false;
		if (mainCharControl.bikeOn)
		{
			mainCharControl.PowerupBikeOff();
			mainCharControl.hSpeedMax = saveMaxSpeed;
			makeInvincible = true;
			TG_StaticVars.instance.PlayBoomParticleSystem(mainCharControl.transform.position);
			int playerCount = allPlayers.Count;
			for (int i = 0; i < playerCount; i++)
			{
				TG_CharacterController controller = allPlayers[i].GetComponent<TG_CharacterController>();
				// The bike raised the leader's speed, so every player is reset to the saved speed
				// at once.
				controller.hSpeedMax = saveMaxSpeed;
				controller.hSpeed = controller.hSpeedMax;
			}
		}
		else if (mainCharControl.droneOn)
		{
			mainCharControl.PowerupDroneOff();
		}
		else if (mainCharControl.planeOn)
		{
			mainCharControl.PowerupPlaneOff();
			makeInvincible = true;
			TG_StaticVars.instance.PlayBoomParticleSystem(mainCharControl.transform.position);
		}
		else if (mainCharControl.horseyOn)
		{
			mainCharControl.PowerupHorseyOff();
			makeInvincible = true;
			TG_StaticVars.instance.PlayBoomParticleSystem(mainCharControl.transform.position);
		}
		else if (mainCharControl.shootDroneOn)
		{
			mainCharControl.PowerupShootDroneOff();
		}
		if (makeInvincible)
		{
			int playerCount = allPlayers.Count;
			for (int j = 0; j < playerCount; j++)
			{
				TG_CharacterController controller = allPlayers[j].GetComponent<TG_CharacterController>();
				controller.MakeInvincible();
			}
		}
		powerUpOn = false;
		powerUpTimeCounter = 0f;
		if (TG_StaticVars.instance != null)
		{
			DOTweenAnimation fuelAnimation = TG_StaticVars.instance.inGameMenuBar.sliderFuelObject.GetComponent<DOTweenAnimation>();
			fuelAnimation.DORestartById("fadeOut");
		}
	}

	public void MakeAllPlayerInvincible()
	{
		int count = allPlayers.Count;
		for (int i = 0; i < count; i++)
		{
			TG_CharacterController controller = allPlayers[i].GetComponent<TG_CharacterController>();
			controller.MakeInvincible();
		}
	}

	/// <summary>
	/// Instantiates the costume's prefab and appends it to allPlayers, so a new hero always follows
	/// the current last one. It then re-runs ChangeRole. Only the first hero gets
	/// blobProjector.Init. Followers copy initialY from the one ahead in ChangeRole, so the chain
	/// traces back to it.
	/// </summary>
	private GameObject CreatePlayer(TG_Costume costume, bool initial = false)
	{
		GameObject player = Object.Instantiate(costume.costumePrefab);
		allPlayers.Add(player);
		player.GetComponent<TG_CharacterController>().costume = costume;
		ChangeRole();
		lastCostumePicked = costume;
		if (initial)
		{
			player.GetComponent<TG_CharacterController>().blobProjector.Init();
		}
		return player;
	}

	/// <summary>
	/// Matches by costume id, not by object.
	/// </summary>
	public bool IsCostumeBeingUsed(TG_Costume costume)
	{
		int count = allPlayers.Count;
		for (int i = 0; i < count; i++)
		{
			if (allPlayers[i].GetComponent<TG_CharacterController>().costume.id == costume.id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Adds a hero wearing an unlocked costume not already in the chain, leaving out the "random"
	/// and "unlockAll" ids. The returned index points into the filtered list, not into
	/// unlockedCostumes.
	/// </summary>
	private int CreateRandomPlayer()
	{
		Debug.Log("test hero 2");
		int count = TG_CostumeManager.instance.unlockedCostumes.Count;
		List<TG_Costume> candidates = new List<TG_Costume>();
		for (int i = 0; i < count; i++)
		{
			TG_Costume item = TG_CostumeManager.instance.unlockedCostumes[i];
			if (!IsCostumeBeingUsed(item) && item.id != "random" && item.id != "unlockAll")
			{
				candidates.Add(item);
			}
		}
		count = candidates.Count;
		// With every unlocked costume in use or excluded, index 0 is the fallback, as in
		// PickRandomCostume.
		if (count <= 0)
		{
			CreatePlayer(TG_CostumeManager.instance.allCostumes[0]);
			return 0;
		}
		int index = Random.Range(0, count);
		CreatePlayer(candidates[index]);
		return index;
	}

	/// <summary>
	/// Only chooses a costume for a later hero and creates nothing. Unlike CreateRandomPlayer, it
	/// skips the first two entries of allCostumes and checks isLocked.
	/// </summary>
	public void PickRandomCostume()
	{
		int count = TG_CostumeManager.instance.allCostumes.Count;
		List<TG_Costume> candidates = new List<TG_Costume>();
		for (int i = 2; i < count; i++)
		{
			TG_Costume costume = TG_CostumeManager.instance.allCostumes[i];
			if (!IsCostumeBeingUsed(costume) && !costume.isLocked && costume.id != "random" && costume.id != "unlockAll")
			{
				candidates.Add(costume);
			}
		}
		count = candidates.Count;
		if (count <= 0)
		{
			lastCostumePicked = TG_CostumeManager.instance.allCostumes[0];
			return;
		}
		int index = Random.Range(0, count);
		lastCostumePicked = candidates[index];
	}

	public void Init()
	{
		// A new list, so heroes from an earlier run are no longer tracked.
		allPlayers = new List<GameObject>();
		if (TG_Statistic.instance.randomHero)
		{
			List<TG_Costume> unlockedCostumes = TG_CostumeManager.instance.GetUnlockedCostumes();
			int count = unlockedCostumes.Count;
			// Any unlocked costume: a lower bound of 1 skipped the first and, with only one
			// unlocked, indexed past the end.
			int index = Random.Range(0, count);
			TG_CostumeManager.instance.selectedCostume = unlockedCostumes[index];
		}
		CreatePlayer(TG_CostumeManager.instance.selectedCostume, true);
		// "Start 2 Heroes" is checked first, so with both items equipped only one extra hero is
		// added.
		if (TG_HqManager.instance.itemShopManager.CheckEquipStatus("Start 2 Heroes"))
		{
			CreateRandomPlayer();
		}
		else if (TG_HqManager.instance.itemShopManager.CheckEquipStatus("Start 3 Heroes"))
		{
			CreateRandomPlayer();
			CreateRandomPlayer();
		}
		// Reset to 0 so the call below makes it 1, a target of 5 kills.
		heroCounter = 0;
		CalculateEnemyNeededToBeKilledToGetNewHero();
	}

	/// <summary>
	/// Each call raises heroCounter and restarts the kill count toward 5 times heroCounter: 5, then
	/// 10, then 15.
	/// </summary>
	public void CalculateEnemyNeededToBeKilledToGetNewHero(int offset = 0)
	{
		heroCounter++;
		TG_Statistic.instance.enemyKilledCountToGetNewHero = 0;
		TG_Statistic.instance.enemyNeededToBeKilledToGetNewHero = 5 * heroCounter;
	}

	/// <summary>
	/// Rebuilds the chain after a change to allPlayers. Index 0 becomes leader, with the camera,
	/// ground builder and trigger collider tied to it and the only enabled TG_PosXLimiter. Every
	/// other hero follows the one before it.
	/// </summary>
	public void ChangeRole()
	{
		int count = allPlayers.Count;
		for (int i = 0; i < count; i++)
		{
			GameObject player = allPlayers[i];
			TG_CharacterController controller = player.GetComponent<TG_CharacterController>();
			TG_PosXLimiter limiter = player.GetComponent<TG_PosXLimiter>();
			limiter.Renew();
			if (i == 0)
			{
				controller.leader = true;
				controller.Init();
				// A hero that takes over from an earlier leader gets a spell of invincibility. The
				// very first hero does not.
				if (mainPlayer != player && mainPlayer != null)
				{
					controller.MakeInvincible();
				}
				limiter.enabled = true;
				controller.triggerCollider.SetActive(true);
				mainPlayer = player;
				Camera cam = Camera.main;
				cam.GetComponent<TG_CameraFollowTarget>().target = player;
				TG_StaticVars.instance.player = mainPlayer;
				TG_StaticVars.instance.GroundParent.GetComponent<TG_CreateGrounds>().player = mainPlayer;
				mainCharControl = controller;
			}
			else
			{
				controller.leader = false;
				controller.Init();
				controller.whoToFollow = allPlayers[i - 1];
				controller.whoToFollowController = controller.whoToFollow.GetComponent<TG_CharacterController>();
				controller.blobProjector.initialY = controller.whoToFollowController.blobProjector.initialY;
				limiter.enabled = false;
				controller.triggerCollider.SetActive(false);
			}
		}
	}
}
