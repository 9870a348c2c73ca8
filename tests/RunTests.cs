// The run (jobs 2 to 10 and 34) played through the game's own code: taps, buttons and frames from a start.
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays runs through the RunPlayer and Host helpers and checks the results on the game's
/// singletons. StartRun returns a started run and a fresh RunPlayer.World whose built and recycled
/// counts cover that run. PlayUntil plays in one-second slices, resuming whenever timeScale has
/// fallen to 0. It stops when the condition holds, the real-time budget runs out or there is no
/// leading hero left. Tests then assert on TG_Statistic counters, TG_StaticVars settings and the
/// objects Host.Live lists. Most tests wait on conditions instead of fixed times.
/// </summary>
public class RunTests
{
	/// <summary>
	/// Each shortcut reads the instance on every use, so it follows the singletons that each
	/// Game.Start brings.
	/// </summary>
	static TG_StaticVars Vars => TG_StaticVars.instance;
	static TG_PlayerManager Players => TG_PlayerManager.instance;
	static TG_Statistic Stats => TG_Statistic.instance;

	// A start, the tutorial switched off in the settings, a tap: the run is on.
	static RunPlayer.World StartRun()
	{
		Game.Start();
		// The seed is set after the game has started, so random draws from here on repeat from one
		// test to the next.
		UnityEngine.Random.InitState(1);
		RunPlayer.TutorialOff();
		RunPlayer.Tap();
		Host.Frames(3);
		// The World is made after the three frames, so its counts start with the run already
		// going.
		return new RunPlayer.World();
	}

	// Plays on, closing what pauses the run, until the condition holds (or the time is up).
	static void PlayUntil(RunPlayer.World world, System.Func<bool> done, float seconds = 120)
	{
		// The budget uses realtimeSinceStartup, which the host advances by unscaled frame time.
		// Time spent paused at timeScale 0 therefore still uses it up.
		float end = Time.realtimeSinceStartup + seconds;
		// A null mainCharControl means no hero is leading any more, so there is nothing left to
		// play.
		while (!done() && Time.realtimeSinceStartup < end && Players.mainCharControl != null)
		{
			if (Time.timeScale == 0) RunPlayer.Resume();
			// Each slice also ends at a pause, so the next turn resumes it instead of spending a
			// frozen second.
			RunPlayer.Play(1f, world, () => done() || Time.timeScale == 0);
		}
	}

	[Fact]
	public void Job02_Run_BuildsAheadAndRecyclesBehind()
	{
		var world = StartRun();
		Assert.True(Vars.gameStarted);
		PlayUntil(world, () => Stats.distanceCurrent > 80, 12f);
		Assert.True(Stats.distanceCurrent > 80);
		// By 80 m at least two buildings have been placed ahead and one taken back from behind.
		Assert.True(world.built >= 2 && world.recycled >= 1);
		Assert.True(RunPlayer.Pooled("Building_city") + world.recycled > 0);
		List<GameObject> grounds = TG_Updater.instance.grounds;
		// The last roof's right edge is its centre x plus half the roof mesh's width.
		float lastRight = grounds.Last().transform.position.x + grounds.Last().GetComponent<TG_BuildingOrganizer>().roof.GetComponent<MeshRenderer>().bounds.size.x / 2;
		Assert.True(lastRight >= Players.mainPlayer.transform.position.x + Vars.groundCreateMinDistanceFromPlayer);
		Assert.True(Camera.main.transform.position.x > Players.mainPlayer.transform.position.x);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job03_Jump_SingleThenDoubleThenRefused()
	{
		var world = StartRun();
		RunPlayer.Play(2f, world);
		TG_CharacterController leader = Players.mainCharControl;
		// Waits for the leader to be on the ground with the game unpaused, so the next tap is a
		// first jump.
		while (!leader.grounded || Time.timeScale == 0) { RunPlayer.Resume(); Host.Frame(); }
		int jumps = Stats.jumpTimesCurrent;
		RunPlayer.Tap();
		Host.Frames(2);
		Assert.Equal(jumps + 1, Stats.jumpTimesCurrent);
		Assert.True(leader.rigidBody.velocity.y > 5);
		// Up to 300 frames until the rise slows below 2. The next tap comes in the air and so
		// counts as the double jump.
		for (int i = 0; i < 300 && leader.rigidBody.velocity.y > 2; i++) Host.Frame();
		RunPlayer.Tap();
		Host.Frames(2);
		Assert.Equal(jumps + 2, Stats.jumpTimesCurrent);
		Assert.True(leader.animator.GetBool("doubleJump"));
		RunPlayer.Tap();
		Host.Frames(2);
		// A third tap in the air is refused: the count stays at two more than before.
		Assert.Equal(jumps + 2, Stats.jumpTimesCurrent);

		// The on-screen jump button counts each jump once too, so its second press is the double jump.
		while (!leader.grounded || Time.timeScale == 0) { RunPlayer.Resume(); Host.Frame(); }
		jumps = Stats.jumpTimesCurrent;
		TG_GameManager.instance.Jump();
		// No frames are run between the call and the check, so Jump counts at once.
		Assert.Equal(jumps + 1, Stats.jumpTimesCurrent);
		for (int i = 0; i < 300 && leader.rigidBody.velocity.y > 2; i++) Host.Frame();
		TG_GameManager.instance.Jump();
		Assert.Equal(jumps + 2, Stats.jumpTimesCurrent);
	}

	[Fact]
	public void Job04_Enemies_SmashedOnTouchAreCounted()
	{
		var world = StartRun();
		PlayUntil(world, () => Stats.enemyKilledCurrent >= 2);
		Assert.True(Stats.enemyKilledCurrent >= 2);
		// In a fresh game the lifetime count began at zero too, so both counts match.
		Assert.Equal(Stats.enemyKilledCurrent, Stats.enemyKilledTotal);
		Assert.True(RunPlayer.Pooled("Pow") + Host.Live<ParticleSystem>().Count(p => p.name == "Pow" && p.gameObject.activeInHierarchy) > 0);
	}

	[Fact]
	public void Job04_Enemies_TheSpawnsHandOutThePrewarmedCopies()
	{
		var world = StartRun();
		RunPlayer.Play(3f, world);
		TG_EnemyController[] live = Host.Live<TG_EnemyController>().Where(e => e.gameObject.activeInHierarchy).ToArray();
		Assert.NotEmpty(live);
		Assert.All(live, e => Assert.Contains(e.name, new[] { "Enemy", "EnemyPusher" }));
		// Four copies of Enemy exist in all, pooled or active. The spawns take prewarmed copies
		// instead of making more.
		Assert.Equal(4, RunPlayer.Pooled("Enemy") + live.Count(e => e.name == "Enemy"));
		// Only names starting with Obstacle are counted, and only the exact name Obstacle is
		// checked against the pool.
		TG_ObstacleController[] obstacles = Host.Live<TG_ObstacleController>().Where(o => o.gameObject.activeInHierarchy && o.name.StartsWith("Obstacle")).ToArray();
		Assert.NotEmpty(obstacles);
		Assert.Equal(4, RunPlayer.Pooled("Obstacle") + obstacles.Count(o => o.name == "Obstacle"));
	}

	[Fact]
	public void Job05_Coins_CountIntoRunWalletAndLifetime()
	{
		var world = StartRun();
		PlayUntil(world, () => Stats.coinCurrent >= 3);
		Assert.True(Stats.coinCurrent >= 3);
		// The run began with an empty wallet and lifetime, so all three counts match.
		Assert.Equal(Stats.coinCurrent, Stats.coinWallet);
		Assert.Equal(Stats.coinCurrent, Stats.coinTotal);
		Assert.True(RunPlayer.Pooled("Coin") > 0);
	}

	[Fact]
	public void Job06_NewHero_JoinsAfterFiveKillsAndFollows()
	{
		var world = StartRun();
		PlayUntil(world, () => Vars.newHeroJoinsUI.gameObject.activeSelf, 200);
		Assert.True(Vars.newHeroJoinsUI.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Stats.enemyKilledCurrent >= 5);
		// Once the newcomer is offered, the next offer needs 10 kills.
		Assert.Equal(10, Stats.enemyNeededToBeKilledToGetNewHero);
		RunPlayer.Click(Vars.newHeroJoinsUI, "Join");
		Host.Seconds(0.6f);
		Assert.Equal(2, Players.allPlayers.Count);
		TG_CharacterController follower = Players.allPlayers[1].GetComponent<TG_CharacterController>();
		Assert.Same(Players.mainPlayer, follower.whoToFollow);
		// The newcomer lands ahead, waits, then trails the leader.
		RunPlayer.Play(10f, world, () => Time.timeScale == 0 || RunPlayer.FollowerGap() > 0.5f);
		Assert.InRange(RunPlayer.FollowerGap(), 0.5f, 5f);
	}

	[Fact]
	public void Job07_PowerUp_PickedFuelDrainsAndEnds()
	{
		var world = StartRun();
		// With testing on, code 1 gives the drone, as the asserts below show, and code 0 in the
		// next test gives the bike.
		Players.isTestingPowerup = true;
		Players.powerupCodeTest = 1;
		PlayUntil(world, () => Stats.getPowerUpCurrent > 0 && Time.timeScale == 0, 200);
		Assert.Equal(1, Stats.getPowerUpCurrent);
		Assert.Equal(1, Stats.getPowerUpTotal);
		Assert.True(Vars.dronePowerUpUI.gameObject.activeSelf);
		RunPlayer.Click(Vars.dronePowerUpUI, "OK");
		Host.Frame();
		Assert.True(Players.powerUpOn && Players.mainCharControl.droneOn);
		Assert.Equal(1f, Vars.inGameMenuBar.sliderFuel.value, 2);
		RunPlayer.Play(Players.powerUpTime * 0.5f, world, () => Time.timeScale == 0);
		// After half the power-up time, the fuel has fallen from 1 to roughly half.
		Assert.InRange(Vars.inGameMenuBar.sliderFuel.value, 0.3f, 0.7f);
		PlayUntil(world, () => !Players.powerUpOn);
		Assert.False(Players.powerUpOn);
		Assert.False(Players.mainCharControl.droneOn);
	}

	[Fact]
	public void Job07_PowerUp_ABikeTakenOnABikeEndsAtTheSpeedBeforeIt()
	{
		var world = StartRun();
		Players.isTestingPowerup = true;
		Players.powerupCodeTest = 0;
		float max = Players.mainCharControl.hSpeedMax;
		PlayUntil(world, () => Players.powerUpOn && Players.mainCharControl.bikeOn && RunPlayer.PowerUpScreen() != null, 200);
		// The condition waits for the second bike, taken while the first was on.
		Assert.Equal(2, Stats.getPowerUpCurrent);
		RunPlayer.Resume();
		// The second bike leaves the speed at double the speed before the bikes, not double again.
		// When it ends the speed returns to that earlier maximum.
		Assert.Equal(max * 2, Players.mainCharControl.hSpeedMax);
		PlayUntil(world, () => !Players.powerUpOn);
		Assert.Equal(max, Players.mainCharControl.hSpeedMax);
	}

	[Fact]
	public void Job08_Letters_WordCompletedMakesThePartyFly()
	{
		var world = StartRun();
		// The word is read before any letters are picked up.
		string word = Vars.textCurrent;
		PlayUntil(world, () => Players.mainCharControl.flyOn, 200);
		Assert.True(Players.mainCharControl.flyOn);
		Assert.Equal(word.Length, Vars.textIndex);
		// Each letter of the word gives 100 of flight, so a five-letter word gives 500.
		Assert.Equal(word.Length * 100f, Players.mainCharControl.flyDistance);
		PlayUntil(world, () => !Players.mainCharControl.flyOn, 60);
		Assert.False(Players.mainCharControl.flyOn);
		Assert.True(Vars.textIndex < word.Length);
		// The row is rebuilt for the new word: one entry a letter, the old ones gone.
		Assert.Equal(Vars.textCurrent.Length, Vars.letterScreen.textParent.childCount);
	}

	[Fact]
	public void Job09_FriendsBoards_StandAlongTheRunAndPassingOneSaysSo()
	{
		var world = StartRun();
		FBUser player = FB.LocalUser;
		FB.LocalUser = new FBUser("3000", "Me");
		FB.Friends = new List<FBUser> { new FBUser("2001", "Ann") };
		// The server keeps best distances as strings by user id. Ann's 120 is read back as the
		// number 120 below.
		GameServer.BestDistances["2001"] = "120";
		try
		{
			// Signed in through the Facebook panel's button: the friends' best distances come from the game's server.
			Session.ServicePanelButton(Vars.facebookPanel, "LoginButton").onClick.Invoke();
			// Up to 300 frames for the login and the friends' data to finish loading.
			for (int i = 0; i < 300 && !TG_FacebookController.instance.doneLoadingData; i++) Host.Frame();
			TG_Papan ann = Vars.papans.Find(p => p.playerName.text == "Ann");
			Assert.Equal(120f, ann.realDistance);
			PlayUntil(world, () => ann.passed, 60);
			Assert.True(ann.placedPos);
			Assert.True(Vars.textPassed.gameObject.activeSelf);
			Assert.Equal("Passed Ann", Vars.textPassed.text);
		}
		finally
		{
			// FB and GameServer are static and shared with every test, so they are put back even
			// when an assert fails.
			FB.LocalUser = player;
			FB.Friends = new List<FBUser>();
			GameServer.Clear();
		}
	}

	[Fact]
	public void Job10_Tutorial_TheEnemyLessonPausesAndATapGoesOn()
	{
		// A new phone left on the menu: no lesson, no pause, the runner still there; the lesson comes with the tap.
		Game.Start();
		Assert.True(Vars.tutorialOn);
		// Ten seconds on the menu without a tap start nothing: there is no pause and no lesson
		// enemy yet.
		Host.Seconds(10f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Vars.tutorialPaused || Vars.gameStarted);
		Assert.Null(Vars.enemyTutorial);
		Assert.Single(Players.allPlayers);
		RunPlayer.Tap();
		float end = Time.realtimeSinceStartup + 30;
		while (!Vars.tutorialPaused && Time.realtimeSinceStartup < end)
		{
			// Other pauses are resumed, while the loop ends as soon as the tutorial's own pause is
			// reached.
			if (Time.timeScale == 0) RunPlayer.Resume();
			Host.Frame();
		}
		Assert.Equal(0, Vars.tutorialStep);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Players.mainCharControl.balloonChatGameObject.activeInHierarchy);
		// The lesson stops the leader within 5 units of the lesson's enemy.
		Assert.True(Vector3.Distance(Players.mainPlayer.transform.position, Vars.enemyTutorial.position) <= 5f);
		// Taps once a second, at most ten times, until the lesson moves on a step.
		for (int i = 0; i < 10 && Vars.tutorialStep == 0; i++) { RunPlayer.Tap(); Host.Seconds(1f); }
		Assert.Equal(1, Vars.tutorialStep);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Debug.errors);
	}

	// The start hero carries the fire and ghost trails; the newcomer (here after one more kill) the bats,
	// cracks and thrown props.
	[Fact]
	public void Job34_Effects_PooledCloudsLayersShadowAndTrail()
	{
		var world = StartRun();
		RunPlayer.Play(8f, world);
		// The clouds are a pool of exactly four that is reused and not added to.
		Assert.Equal(4, Vars.CloudParent.transform.childCount);
		Assert.True(Vars.Background0Parent.transform.childCount >= 4 && Vars.ForegroundParent.transform.childCount >= 4);
		TG_CharacterController leader = Players.mainCharControl;
		Assert.True(leader.particleTrailIndividual.activeInHierarchy);
		while (!leader.grounded || Time.timeScale == 0) { RunPlayer.Resume(); Host.Frame(); }
		Host.Frames(2);
		Assert.True(leader.blobProjector.transform.position.y < leader.transform.position.y);
		// The blob shadow sits under the leader at the same x, to two decimal places.
		Assert.Equal(leader.transform.position.x, leader.blobProjector.transform.position.x, 2);
		Assert.True(leader.GetComponent<TG_FireTrail>().particleFireTrail.isPlaying);
		Assert.Contains(Host.Live<SpriteRenderer>(), r => r.name == "ShadowTrail" && r.gameObject.activeSelf && r.color.a < 0.8f);
		RunPlayer.Tap();
		Host.Frames(5);
		// Five frames after the jump the leader is in the air, and the fire trail has stopped.
		Assert.False(leader.grounded || leader.GetComponent<TG_FireTrail>().particleFireTrail.isPlaying);
		// The target is set one kill above the current count, so the next kill brings the
		// newcomer.
		Stats.enemyNeededToBeKilledToGetNewHero = Stats.enemyKilledCountToGetNewHero + 1;
		PlayUntil(world, () => Vars.newHeroJoinsUI.gameObject.activeSelf, 60);
		RunPlayer.Click(Vars.newHeroJoinsUI, "Join");
		PlayUntil(world, () => Host.Live<SpriteRenderer>().Any(r => r.name.StartsWith("Crack") && r.gameObject.activeInHierarchy), 40f);
		TG_BatTrail bats = Players.allPlayers[1].GetComponent<TG_BatTrail>();
		// Four bats circle the newcomer, and the bats list is not empty.
		Assert.True(bats.surroundingBats.Count == 4 && bats.bats.Count > 0);
		Assert.Contains(Host.Live<SpriteRenderer>(), r => r.name.StartsWith("Crack") && r.gameObject.activeInHierarchy);
		Assert.Contains(Host.Live<Rigidbody>(), r => (r.name == "Brick" || r.name == "Can") && r.velocity.x != 0);
	}

	// Rules: each roof after the first holds 1 or 2 enemies (min 1, max 3 exclusive), no barrel pushers
	// before 50 m; gaps and steps stay within the settings.
	[Fact]
	public void Rules_Spawn_CountsAndRanges()
	{
		// Started without StartRun, so the random draws are not seeded here.
		Game.Start();
		List<GameObject> grounds = TG_Updater.instance.grounds;
		// At least one roof is already laid before the tap.
		Assert.True(grounds.Count >= 1);
		RunPlayer.TutorialOff();
		RunPlayer.Tap();
		var world = new RunPlayer.World();
		RunPlayer.Play(3f, world);
		float initY = Vars.groundInitY;
		// Starts at 1: the first roof is not held to the enemy count, and each later roof is
		// compared with the one before it.
		for (int i = 1; i < grounds.Count; i++)
		{
			TG_Building b = grounds[i].GetComponent<TG_Building>();
			Assert.InRange(b.enemies.Count, 1, 2);
			Assert.InRange(grounds[i].transform.position.y, initY - 0.01f, initY + Vars.groundHeightDiffMax + 0.01f);
			// The gap is roof i's left edge (centre minus half width) less roof i−1's right edge
			// (centre plus half width).
			float gap = grounds[i].transform.position.x - grounds[i].GetComponent<TG_BuildingOrganizer>().roof.GetComponent<MeshRenderer>().bounds.size.x / 2
				- grounds[i - 1].transform.position.x - grounds[i - 1].GetComponent<TG_BuildingOrganizer>().roof.GetComponent<MeshRenderer>().bounds.size.x / 2;
			Assert.InRange(gap, Vars.groundGapRangeMin - 0.01f, Vars.groundGapRangeMax + 0.01f);
		}
		// Three seconds in is well short of 50 m, so no barrel pusher is active yet.
		Assert.DoesNotContain(Host.Live<TG_EnemyPushBarrel>(), e => e.gameObject.activeInHierarchy);
	}

	// Rules: every 100 m the difficulty rises one step: gaps +0.2 up to the cap of 10, heights up to 5.
	[Fact]
	public void Rules_Difficulty_StepsWithDistanceUpToCaps()
	{
		var world = StartRun();
		PlayUntil(world, () => Vars.difficulty >= 3, 200);
		Assert.Equal(3, Vars.difficulty);
		// At 0.2 a step, a maximum gap of 8.4 at step 3 means 7.8 at step 0, and the minimum
		// likewise 2.8.
		Assert.Equal(8.4f, Vars.groundGapRangeMax, 2);
		Assert.Equal(3.4f, Vars.groundGapRangeMin, 2);
		Assert.Equal(4.4f, Vars.groundHeightDiffMax, 2);
		PlayUntil(world, () => Vars.difficulty >= 12, 300);
		Assert.Equal(10f, Vars.groundGapRangeMax);
		Assert.Equal(5f, Vars.groundHeightDiffMax);
		// The gap range stays at least 5 wide once capped, so the minimum never rises above 5.
		Assert.True(Vars.groundGapRangeMax - Vars.groundGapRangeMin >= 5f - 0.01f);
	}

	// Rules: the new hero comes at 5 kills, the next 10 kills later; a full party keeps counting.
	[Fact]
	public void Rules_NewHero_KillThresholds()
	{
		var world = StartRun();
		Assert.Equal(5, Stats.enemyNeededToBeKilledToGetNewHero);
		Players.maxHeroes = 1;
		// maxHeroes 1 makes the party full. Six kills pass the threshold of 5 without any offer.
		PlayUntil(world, () => Stats.enemyKilledCountToGetNewHero >= 6, 200);
		Assert.False(Vars.newHeroJoinsUI.gameObject.activeSelf);
		Players.maxHeroes = 5;
		int kills = Stats.enemyKilledCurrent;
		PlayUntil(world, () => Vars.newHeroJoinsUI.gameObject.activeSelf, 200);
		// Once there is room again, the very next kill triggers the offer, since the count is
		// already past 5. The count then resets to 0, and the threshold becomes 10.
		Assert.Equal(kills + 1, Stats.enemyKilledCurrent);
		Assert.Equal(0, Stats.enemyKilledCountToGetNewHero);
		Assert.Equal(10, Stats.enemyNeededToBeKilledToGetNewHero);
	}

	// Rules: falling into a gap offers the revive (Life Insurance is built), once a run: the ad watched
	// brings a hero back, the next fall ends the run.
	[Fact]
	public void Rules_Revive_OfferedOncePerRunAndTakenByAd()
	{
		var world = StartRun();
		Assert.True(TG_GameManager.instance.canRevive);
		FallIntoGap(world);
		Assert.True(Vars.inGameMenuBar.reviveUI.activeSelf);
		// The offer uses up this run's single revive.
		Assert.False(TG_GameManager.instance.canRevive);
		RunPlayer.Click(Vars.inGameMenuBar.reviveUI.transform, "reviveAds");
		Host.Frames(3);
		// Watching the ad brings back one hero.
		Assert.Single(Players.allPlayers);
		Assert.False(Vars.inGameMenuBar.reviveUI.activeSelf);
		FallIntoGap(world);
		Assert.False(Vars.inGameMenuBar.reviveUI.activeSelf);
		// The second fall gives no offer, and distance stops counting: the run is over.
		Assert.False(Vars.canAddDistance);
	}

	static void FallIntoGap(RunPlayer.World world)
	{
		// Plays without taps so that the party runs off a roof and no hero is left. The 10 is
		// passed to StopTapping as given.
		RunPlayer.StopTapping(world, 10);
		Assert.Empty(Players.allPlayers);
		// Six seconds let the revive offer or the end of the run appear.
		Host.Seconds(6f);
	}
}
