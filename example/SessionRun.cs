// The run played as a player would: taps to start, to jump and to double-jump, and the buttons of the
// run's screens. Each line prints what the game's own code computed.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Session
{
	// Starts fresh (Scenes.Start): the menu, the tutorial switched off in the settings, then one run
	// until the party falls into a gap.
	public static void Run()
	{
		// The seed on the next line is set after the start, so random draws made during start-up
		// are not fixed by it.
		Scenes.Start();
		UnityEngine.Random.InitState(2);	// the host picks the dice, so the printed run is the same each time
		TG_StaticVars vars = TG_StaticVars.instance;
		TG_PlayerManager players = TG_PlayerManager.instance;
		TG_Statistic stats = TG_Statistic.instance;
		// This is printed before any tap, so it records the menu state and the leader standing on
		// the first roof.
		Console.WriteLine($"Job 01 Start: scene InGame, leader {players.mainCharControl.costume.id} on the roof (grounded {players.mainCharControl.grounded}), menu shown {vars.mainMenuBar.showComplete}, run started {vars.gameStarted}");

		// The tutorial is switched off before the first tap, because that tap starts the run.
		// TutorialOff goes through the main menu's settings button, and ScreenPlay.Click skips a
		// button that is hidden or not interactable.
		RunPlayer.TutorialOff();
		RunPlayer.Tap();
		// Three frames let the tap take effect before the start flags are read.
		Host.Frames(3);
		Console.WriteLine($"Job 02 Run: a tap starts the run: started {vars.gameStarted}, menu hiding {vars.mainMenuBar.hiding}, tutorial {vars.tutorialOn}");
		// One World is shared by every Play call below, so its built and recycled counts add up
		// over the whole run.
		var world = new RunPlayer.World();
		// Play measures real seconds, not game time, and taps by itself at each gap or danger it
		// sees.
		RunPlayer.Play(6f, world);
		Console.WriteLine($"Job 02 Run: after 6 s distance {stats.distanceCurrent:0} m, leader x {players.mainPlayer.transform.position.x:0.0} speed {players.mainCharControl.hSpeed:0.0}, camera x {Camera.main.transform.position.x:0.0}");
		// Pooled gives 0 when the pooler has no list under that name.
		Console.WriteLine($"Job 02 Run: buildings built {world.built}, recycled {world.recycled} (pooled Building_city {RunPlayer.Pooled("Building_city")}); live: {RunPlayer.Grounds()}");
		Console.WriteLine($"Job 02 Run: clouds {vars.CloudParent.transform.childCount}, backgrounds {vars.Background0Parent.transform.childCount}/{vars.Background1Parent.transform.childCount}/{vars.Background2Parent.transform.childCount}, foreground {vars.ForegroundParent.transform.childCount}");

		// Jump and double jump at the next roof's end.
		do
		{
			// Play's until test runs before its own jump check, so it returns on the roof's edge
			// without tapping and leaves that jump to the explicit tap below. The roof's end is
			// taken as no roof under the point 0.15 s of travel ahead; for example, at hSpeed 20
			// that point is 3 units ahead. The loop repeats while a screen has paused the game.
			RunPlayer.Resume();
			RunPlayer.Play(30f, world, () => Time.timeScale == 0 || players.mainCharControl.grounded && !RunPlayer.GroundAhead(players.mainCharControl.hSpeed * 0.15f));
		} while (Time.timeScale == 0);
		// This baseline makes each printed jump count relative to this sequence.
		int jumps = stats.jumpTimesCurrent;
		RunPlayer.Tap();
		Host.Frames(2);
		Console.WriteLine($"Job 03 Jump: tap at the roof's end -> jumps {stats.jumpTimesCurrent - jumps}, rising at {players.mainCharControl.rigidBody.velocity.y:0.0}, grounded {players.mainCharControl.grounded}");
		// The loop waits, for at most 300 frames, while the leader rises faster than 2, so the
		// second tap comes near the top of the first jump.
		for (int i = 0; i < 300 && players.mainCharControl.rigidBody.velocity.y > 2; i++) Host.Frame();
		RunPlayer.Tap();
		Host.Frames(2);
		Console.WriteLine($"Job 03 Jump: tap in the air -> double jump: jumps {stats.jumpTimesCurrent - jumps}, rising at {players.mainCharControl.rigidBody.velocity.y:0.0}, animator doubleJump {players.mainCharControl.animator.GetBool("doubleJump")}");
		// A third tap tests the air-jump cap, so the count is compared with jumpMaxNum.
		RunPlayer.Tap();
		Host.Frames(2);
		Console.WriteLine($"Job 03 Jump: a third tap: jumps {stats.jumpTimesCurrent - jumps} (at most {players.mainCharControl.jumpMaxNum} in the air; grounded {players.mainCharControl.grounded})");

		// Play on: coins, enemies, a new hero, a power-up, letters.
		bool heroJoined = false, powerUpShown = false, halfFuel = false, powerUpEnded = false, wordDone = false;
		// Realtime is used, so 300 s caps the loop even while the game is paused.
		float end = Time.realtimeSinceStartup + 300f;
		while (Time.realtimeSinceStartup < end && !(heroJoined && powerUpEnded && wordDone))
		{
			// These stop conditions mirror the checks below. Play returns on the first frame one
			// of these events happens, and the matching block then prints it.
			RunPlayer.Play(1f, world, () => Time.timeScale == 0 || (players.mainCharControl.flyOn && !wordDone)
				|| (powerUpShown && players.powerUpOn && !halfFuel && vars.inGameMenuBar.sliderFuel.value <= 0.5f) || (powerUpShown && !powerUpEnded && !players.powerUpOn));
			// A null leader means the party is gone, and the checks below would read it.
			if (players.mainCharControl == null) break;
			// The new-hero screen is handled only while it also pauses the game.
			if (vars.newHeroJoinsUI.gameObject.activeSelf && Time.timeScale == 0)
			{
				Console.WriteLine($"Job 04 Enemies: smashed {stats.enemyKilledCurrent} this run ({stats.enemyKilledTotal} in all)");
				Console.WriteLine($"Job 06 New hero: {stats.enemyKilledCurrent} kills -> new hero screen shown, paused (timeScale {Time.timeScale}), next hero after {stats.enemyNeededToBeKilledToGetNewHero} more");
				RunPlayer.Click(vars.newHeroJoinsUI, "Join");
				Host.Seconds(0.6f);
				// FollowerGap is the first member's x minus the last member's x, so the value is
				// negated here. For example, a leader at x 10 and a newcomer at x 13 give −3,
				// which prints as 3.0 ahead.
				Console.WriteLine($"Job 06 New hero: Join -> party of {players.allPlayers.Count}: leader {players.mainCharControl.costume.id}, newcomer {players.lastCostumePicked.id} dropped in {-RunPlayer.FollowerGap():0.0} ahead");
				RunPlayer.Play(3f, world, () => Time.timeScale == 0);
				Console.WriteLine($"Job 06 New hero: 3 s later the newcomer follows {RunPlayer.FollowerGap():0.0} behind the leader, replaying its jumps");
				heroJoined = true;
			}
			// PowerUpScreen returns the first active one of seven screens, in a fixed order.
			TG_PowerUpUI shown = RunPlayer.PowerUpScreen();
			if (shown != null && Time.timeScale == 0)
			{
				if (!powerUpShown) Console.WriteLine($"Job 07 Power-up: picked -> '{shown.name}' (type {players.powerUpType}), paused {Time.timeScale == 0}, pick-ups run {stats.getPowerUpCurrent} total {stats.getPowerUpTotal}");
				RunPlayer.Click(shown, "OK");
				// One frame after OK lets powerUpOn update before it is read.
				Host.Frame();
				if (!powerUpShown && players.powerUpOn)
				{
					powerUpShown = true;
					Console.WriteLine($"Job 07 Power-up: on, fuel {vars.inGameMenuBar.sliderFuel.value:0.00} for {players.powerUpTime:0} s");
				}
			}
			// The halfFuel flag makes this print once, at the first reading at or below half.
			if (powerUpShown && players.powerUpOn && !halfFuel && vars.inGameMenuBar.sliderFuel.value <= 0.5f)
			{
				halfFuel = true;
				Console.WriteLine($"Job 07 Power-up: fuel drains: {vars.inGameMenuBar.sliderFuel.value:0.00}");
			}
			// The end is recorded only after the power-up was seen on, and only once.
			if (powerUpShown && !powerUpEnded && !players.powerUpOn)
			{
				powerUpEnded = true;
				Console.WriteLine($"Job 07 Power-up: fuel {vars.inGameMenuBar.sliderFuel.value:0.00} -> off, fuel bar fading out, blasts {RunPlayer.Pooled("Boom")} pooled");
			}
			if (players.mainCharControl.flyOn && !wordDone)
			{
				Console.WriteLine($"Job 08 Letters: '{vars.textCurrent}' letters taken {vars.textIndex} -> the party flies: fly {players.mainCharControl.flyOn}, for {players.mainCharControl.flyDistance} m");
				wordDone = true;
			}
			// A pause from any other screen would make each later Play return at once, because
			// until holds while timeScale is 0. The loop therefore stops.
			if (Time.timeScale == 0 && RunPlayer.PowerUpScreen() == null && !vars.newHeroJoinsUI.gameObject.activeSelf)
			{
				Console.WriteLine("paused by another screen");
				break;
			}
		}
		// Obstacles are counted under two pool keys, with and without "(Clone)", and added
		// together.
		Console.WriteLine($"Job 04 Enemies: smashed {stats.enemyKilledCurrent}, obstacles {RunPlayer.Pooled("Obstacle(Clone)") + RunPlayer.Pooled("Obstacle")} pooled, barrels {RunPlayer.Pooled("Barrel")} pooled, missiles {RunPlayer.Pooled("Missile")} pooled");
		Console.WriteLine($"Job 05 Coins: run {stats.coinCurrent}, wallet {stats.coinWallet}, lifetime {stats.coinTotal}; coins pooled {RunPlayer.Pooled("Coin")}");
		Console.WriteLine($"Job 02 Run: distance {stats.distanceCurrent:0} m, difficulty {vars.difficulty}: gaps {vars.groundGapRangeMin:0.0}-{vars.groundGapRangeMax:0.0}, steps {vars.groundHeightDiffMin:0.0}-{vars.groundHeightDiffMax:0.0}; world shifted back (leader x {players.mainPlayer.transform.position.x:0})");

		// Effects keeps sampling only while this same leader leads.
		TG_CharacterController leader = players.mainCharControl;
		Console.WriteLine($"Job 34 Effects: trail on {leader.particleTrailIndividual.activeInHierarchy}, shadow at y {leader.blobProjector.transform.position.y:0.0} under the leader at y {leader.transform.position.y:0.0}, clouds {vars.CloudParent.transform.childCount} recycled in turn, pooled kinds {TG_ObjectPooler.instance.pooler.Count}");
		Effects(world);

		// The player stops tapping: the party falls into the next gap.
		RunPlayer.StopTapping(world, 10);
		Console.WriteLine($"Job 12 Death: party fell into a gap: heroes left {players.allPlayers.Count}, distance counting {vars.canAddDistance}");
		// Two seconds give the revive offer time to appear.
		Host.Seconds(2f);
		TG_InGameMenuBar bar = vars.inGameMenuBar;
		Console.WriteLine($"Job 12 Death: revive offered {bar.reviveUI.activeSelf} (Life Insurance built {TG_HqManager.instance.buildingManager.GetBuiltStatus("Life Insurance")}): by ad {bar.reviveAdsButton.interactable}, by {TG_GameManager.instance.revivePrice} gems {bar.reviveGemButton.interactable}");
		// Click matches only a button named reviveAds whose direct parent is the revive panel.
		RunPlayer.Click(bar.reviveUI.transform, "reviveAds");
		Host.Frames(2);
		Console.WriteLine($"Job 12 Death: the ad watched -> heroes {players.allPlayers.Count}, offer shown {bar.reviveUI.activeSelf}, distance counting {vars.canAddDistance}");
		// The distance is saved here, so the last line reports only what was run after the revive.
		float revived = stats.distanceCurrent;
		// Up to 40 rounds of 10 s are allowed, stopping early once the party is empty.
		RunPlayer.StopTapping(world, 40);
		Host.Seconds(7f);
		Console.WriteLine($"Job 12 Death: {stats.distanceCurrent - revived:0} m on, the party fell again (heroes left {players.allPlayers.Count}): revive offered {bar.reviveUI.activeSelf}, the run's end shown {vars.luckySpinScreen.gameObject.activeSelf || vars.challengesScreen.gameObject.activeSelf}");
	}

	// The costumes' own effects as the run goes on: the leader's fire and ghost trails, and the newcomer's
	// bats, cracks and thrown props until it has been in the air and landed again.
	static void Effects(RunPlayer.World world)
	{
		TG_CharacterController leader = TG_PlayerManager.instance.mainCharControl;
		ParticleSystem fire = leader.GetComponent<TG_FireTrail>().particleFireTrail;
		// The newcomer is found as the first party member that carries a TG_BatTrail.
		TG_CharacterController joined = TG_PlayerManager.instance.allPlayers.Find(p => p.GetComponent<TG_BatTrail>() != null).GetComponent<TG_CharacterController>();
		List<SpriteRenderer> Shown(List<GameObject> prefabs)
		{
			var names = prefabs.ConvertAll(p => p.name);
			// Renderers are matched by name against the prefabs' names, and only those active in
			// the hierarchy count.
			return new List<SpriteRenderer>(Host.Live<SpriteRenderer>()).FindAll(r => names.Contains(r.name) && r.gameObject.activeInHierarchy);
		}
		List<GameObject> cracks = joined.GetComponent<TG_HulkCrack>().prefabs;
		// made is the crack count before sampling starts, so each frame adds only the cracks that
		// are new since the previous frame.
		int made = Shown(cracks).Count, onRoof = 0, inAir = 0;
		float roofTime = 0, airTime = 0;
		// Each sample overwrites the flag for the leader's current state, so each flag keeps the
		// last reading. fireInAir stays true if the leader is never airborne.
		bool fireOnRoof = false, fireInAir = true, landed = false;
		// There are up to 30 one-second rounds, and sampling ends once the newcomer has landed or
		// the leader has changed.
		for (int i = 0; i < 30 && !landed && TG_PlayerManager.instance.mainCharControl == leader; i++)
		{
			RunPlayer.Resume();
			RunPlayer.Play(1f, world, () =>
			{
				int n = Shown(cracks).Count;
				// A grounded frame adds new cracks to the roof count; for example, made 4 and n 6
				// add 2. landed becomes true only once some air time was counted, that is, on the
				// first ground frame after a flight.
				if (!joined.flyOn && joined.grounded) { onRoof += n - made; roofTime += Time.deltaTime; landed = airTime > 0; }
				else if (!joined.flyOn && roofTime > 0) { inAir += n - made; airTime += Time.deltaTime; }
				made = n;
				if (leader.grounded) fireOnRoof = fire.isPlaying; else fireInAir = fire.isPlaying;
				return Time.timeScale == 0 || landed;
			});
		}
		List<SpriteRenderer> ghosts = new List<SpriteRenderer>(Host.Live<SpriteRenderer>()).FindAll(r => r.name == "ShadowTrail");
		// Only active ghosts are fading, and sorting their alphas ascending puts the highest alpha
		// last for the print.
		List<float> fading = ghosts.FindAll(r => r.gameObject.activeSelf).ConvertAll(r => r.color.a);
		fading.Sort();
		Console.WriteLine($"Job 34 Effects: {leader.costume.id}'s fire trail plays on the roof {fireOnRoof}, in the air {fireInAir}; ghost copies fading behind it {fading.Count} (alpha {fading[fading.Count - 1]:0.00} down to {fading[0]:0.00}), faded ones kept for reuse {ghosts.Count - fading.Count}");
		TG_BatTrail bats = joined.GetComponent<TG_BatTrail>();
		// A bat counts when its direction has x ≤ 0 and y ≥ 0.
		int upLeft = bats.bats.FindAll(b => b.GetComponent<TG_Bat>().direction.x <= 0 && b.GetComponent<TG_Bat>().direction.y >= 0).Count;
		// This is the offset from the newcomer, raised by offsetY, to the first circling bat.
		// Atan2 turns it into an angle; for example, (0, 1) gives 90 degrees.
		Vector3 round = bats.surroundingBats[0].transform.position - joined.transform.position - new Vector3(0, bats.offsetY, 0);
		Console.WriteLine($"Job 34 Effects: {joined.costume.id}'s bats: {bats.surroundingBats.Count} circling it (the first one {Math.Atan2(round.y, round.x) * Mathf.Rad2Deg:0} degrees round), {bats.bats.Count} flying out ({upLeft} of them up and to the left), {bats.batsUsed.Count} back for reuse");
		Console.WriteLine($"Job 34 Effects: {joined.costume.id} cracks the roof as it runs: {onRoof} cracks in {roofTime:0.0} s on the roof, {inAir} in {airTime:0.0} s in the air; {Shown(cracks).Count} left behind");
		List<SpriteRenderer> props = Shown(joined.GetComponent<TG_FXThingThrowed>().prefabs);
		Console.WriteLine($"Job 34 Effects: {joined.costume.id} throws props: {props.Count} thrown ({props.FindAll(r => r.GetComponent<Rigidbody>().velocity.y > 0).Count} rising, {props.FindAll(r => r.GetComponent<Rigidbody>().angularVelocity.z != 0).Count} spinning)");
	}

	// Starts fresh with the tutorial on (its first lesson), then a run signed in to Facebook, past a
	// friend's board.
	public static void TutorialAndBoards()
	{
		// A new phone: the tutorial is on until a player switches it off.
		string phone = Environment.GetEnvironmentVariable("TG_DATA_PATH");
		Host.Quit();
		// The data path points at a subfolder, so the new start reads fresh saved data with the
		// tutorial on.
		Environment.SetEnvironmentVariable("TG_DATA_PATH", System.IO.Path.Combine(phone, "new phone"));
		Scenes.Start();
		TG_StaticVars vars = TG_StaticVars.instance;
		RunPlayer.Tap();
		float end = Time.realtimeSinceStartup + 30;
		// The loop waits up to 30 s for the tutorial's pause, answering any other pause on the
		// way.
		while (!vars.tutorialPaused && Time.realtimeSinceStartup < end)
		{
			if (Time.timeScale == 0) RunPlayer.Resume();
			Host.Frame();
		}
		Console.WriteLine($"Job 10 Tutorial: step {vars.tutorialStep}: near the lesson's enemy the game pauses (timeScale {Time.timeScale}) and the hero says \"{TG_PlayerManager.instance.mainCharControl.balloonChatText.text}\"");
		// Up to ten taps are made, one second apart, while the tutorial stays at step 0.
		for (int i = 0; i < 10 && vars.tutorialStep == 0; i++) { RunPlayer.Tap(); Host.Seconds(1f); }
		Console.WriteLine($"Job 10 Tutorial: taps go on: step {vars.tutorialStep}, timeScale {Time.timeScale}");
		Host.Quit();
		// The path is restored after Quit, so the next start reads the original data again.
		Environment.SetEnvironmentVariable("TG_DATA_PATH", phone);

		Scenes.Start();
		vars = TG_StaticVars.instance;
		RunPlayer.TutorialOff();
		// The real local user is kept so it can be put back at the end.
		FBUser player = FB.LocalUser;
		FB.LocalUser = new FBUser("3000", "Me");
		FB.Friends = new List<FBUser> { new FBUser("2001", "Ann") };
		// The friend's best distance is keyed by the friend's id, 2001, and stored as a string.
		GameServer.BestDistances["2001"] = "120";
		ScreenPlay.Click(vars.mainMenuBar.fbButtonObject.GetComponent<Button>());
		ScreenPlay.Click(ServicePanelButton(vars.facebookPanel, "LoginButton"));
		// Up to 300 frames are allowed for the Facebook data to load before the run starts.
		for (int i = 0; i < 300 && !TG_FacebookController.instance.doneLoadingData; i++) Host.Frame();
		RunPlayer.Tap();
		// Ann's board is found by the name shown on it.
		TG_Papan ann = vars.papans.Find(p => p.playerName.text == "Ann");
		Console.WriteLine($"Job 09 Boards: signed in to Facebook, {ann.playerName.text}'s board at {ann.distance.text}");
		var world = new RunPlayer.World();
		end = Time.realtimeSinceStartup + 60;
		// The loop stops when the board is passed, after 60 s, or when the party is gone.
		while (!ann.passed && Time.realtimeSinceStartup < end && TG_PlayerManager.instance.mainCharControl != null)
		{
			RunPlayer.Resume();
			RunPlayer.Play(1f, world, () => ann.passed || Time.timeScale == 0);
		}
		Console.WriteLine($"Job 09 Boards: board placed {ann.placedPos}; at {TG_Statistic.instance.distanceCurrent:0} m the game says \"{vars.textPassed.text}\"");
		// The Facebook state and server data are reset so later sessions do not see this fake
		// friend.
		FB.LocalUser = player;
		FB.Friends = new List<FBUser>();
		GameServer.Clear();
	}
}

// The player's hand and eyes in the run: taps, and what the game shows.
public static class RunPlayer
{
	public static TG_CharacterController Leader => TG_PlayerManager.instance.mainCharControl;

	/// <summary>
	/// A tap at the screen's centre is a tap anywhere, which starts, jumps or double-jumps.
	/// </summary>
	public static void Tap() { Host.Tap(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f)); }

	// The menu's settings, the tutorial switch, back: before the run.
	public static void TutorialOff()
	{
		ScreenPlay.Click(TG_StaticVars.instance.mainMenuBar.settingButton.GetComponent<Button>());
		Host.Frames(2);
		ScreenPlay.Click(TG_StaticVars.instance.settingScreen.tutorialOn);
		ScreenPlay.Click(TG_StaticVars.instance.settingScreen.back);
		// Thirty frames give the menu time to settle after the settings close.
		Host.Frames(30);
	}

	// Closes a screen that paused the run (a power-up choice, a new hero) with its button.
	public static void Resume()
	{
		TG_PowerUpUI ui = PowerUpScreen();
		if (ui != null) Click(ui, "OK");
		else if (TG_StaticVars.instance.newHeroJoinsUI.gameObject.activeSelf) Click(TG_StaticVars.instance.newHeroJoinsUI, "Join");
		// One frame always passes, even when no screen was open.
		Host.Frame();
	}

	// A button of a screen, by name, pressed.
	public static void Click(Component screen, string name)
	{
		// Only the first match is pressed, and nothing happens if no button matches.
		foreach (Button b in Host.Live<Button>())
			if (b.name == name && b.transform.parent == screen.transform) { ScreenPlay.Click(b); return; }
	}

	// The player stops tapping: the party runs on, its pauses answered, until it falls (at most rounds of 10 s).
	public static void StopTapping(World world, int rounds)
	{
		// Rounds stop once the party is empty.
		for (int i = 0; i < rounds && TG_PlayerManager.instance.allPlayers.Count > 0; i++)
		{
			Resume();
			// jump: false stops Play's automatic taps, so the party runs into the next gap. Play
			// also stops on any pause so that Resume can answer it.
			Play(10f, world, () => Time.timeScale == 0 || TG_PlayerManager.instance.allPlayers.Count == 0, jump: false);
		}
	}

	public static int Pooled(string name)
	{
		// The result is 0 for a name the pooler has never held.
		return TG_ObjectPooler.instance.pooler.TryGetValue(name, out List<GameObject> list) ? list.Count : 0;
	}

	public static TG_PowerUpUI PowerUpScreen()
	{
		TG_StaticVars v = TG_StaticVars.instance;
		foreach (TG_PowerUpUI ui in new[] { v.motorPowerUpUI, v.dronePowerUpUI, v.planePowerUpUI, v.horseyPowerUpUI, v.shootDronePowerUpUI, v.ufoPowerUpUI, v.extraLifeUI })
			if (ui.gameObject.activeSelf) return ui;
		return null;
	}

	public static float FollowerGap()
	{
		List<GameObject> all = TG_PlayerManager.instance.allPlayers;
		// With a single party member the gap is 0.
		return all[0].transform.position.x - all[all.Count - 1].transform.position.x;
	}

	public static string Grounds()
	{
		var parts = new List<string>();
		GameObject last = null;
		foreach (GameObject g in TG_Updater.instance.grounds)
		{
			float half = Half(g);
			float x = g.transform.position.x;
			// The gap is this roof's left edge minus the previous roof's right edge. For example,
			// a roof at x 10 with half-width 5 ends at 15; the next at x 30 with half-width 6
			// starts at 24, giving a gap of 9.0.
			string gap = last == null ? "" : $"gap {x - half - last.transform.position.x - Half(last):0.0} ";
			parts.Add($"{gap}[{x - half:0}..{x + half:0} top {g.transform.position.y:0.0}]");
			last = g;
		}
		return string.Join(" ", parts);
	}

	static float Half(GameObject g)
	{
		// The half-width comes from the roof mesh's world-space renderer bounds.
		return g.GetComponent<TG_BuildingOrganizer>().roof.GetComponent<MeshRenderer>().bounds.size.x * 0.5f;
	}

	// True when there is a roof under the point ahead of the leader.
	public static bool GroundAhead(float ahead)
	{
		// The ray starts one unit above the leader's height and is cast 200 units down, hitting
		// only the ground layer.
		Vector3 p = Leader.transform.position + new Vector3(ahead, 1, 0);
		return Physics.Linecast(p, p + Vector3.down * 200, TG_StaticVars.instance.layerMaskGround);
	}

	// Something ahead that hurts: an obstacle, a pushed barrel or a missile about to reach the leader.
	static bool DangerAhead()
	{
		Vector3 p = Leader.transform.position;
		// The reach is 0.35 s of travel at the current speed; barrels get 4 more units and
		// missiles 8 more.
		float reach = Leader.hSpeed * 0.35f;
		foreach (TG_ObstacleController o in Host.Live<TG_ObstacleController>())
			if (o.gameObject.activeInHierarchy && o.canHit && Near(o.transform.position, p, reach)) return true;
		foreach (TG_BarrelRigidBody b in Host.Live<TG_BarrelRigidBody>())
			if (b.gameObject.activeInHierarchy && b.canHit && Near(b.transform.position, p, reach + 4)) return true;
		foreach (TG_Missile m in Host.Live<TG_Missile>())
			if (m.gameObject.activeInHierarchy && m.canHit && Near(m.transform.position, p, reach + 8)) return true;
		return false;
	}

	static bool Near(Vector3 thing, Vector3 leader, float reach)
	{
		float dx = thing.x - leader.x;
		// Only things ahead of the leader (dx > 0) and within 3 units of its height count.
		return dx > 0 && dx < reach && Mathf.Abs(thing.y - leader.y) < 3;
	}

	public class World
	{
		/// <summary>
		/// built and recycled count the roofs that entered and left the updater's grounds list,
		/// summed frame by frame.
		/// </summary>
		public int built, recycled;
		public HashSet<GameObject> seen = new HashSet<GameObject>();
		/// <summary>
		/// last is the previous frame's snapshot of grounds. A fresh World starts empty, so every
		/// roof present on the first frame counts as built.
		/// </summary>
		public List<GameObject> last = new List<GameObject>();
	}

	// Runs for a while (or until `until` holds), jumping each gap and each danger as it comes.
	public static void Play(float seconds, World world, Func<bool> until = null, bool jump = true)
	{
		// The end time is in real seconds, so time spent paused still uses up the duration.
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
		{
			if (until != null && until()) break;
			// The leader jumps only from the ground while the game runs, when no roof lies 0.15 s
			// ahead or a danger is within reach.
			if (jump && Leader != null && Leader.grounded && Time.timeScale > 0 && (!GroundAhead(Leader.hSpeed * 0.15f) || DangerAhead())) Tap();
			Host.Frame();
			List<GameObject> grounds = TG_Updater.instance.grounds;
			foreach (GameObject g in world.last) if (!grounds.Contains(g)) world.recycled++;
			foreach (GameObject g in grounds) if (!world.last.Contains(g)) world.built++;
			// The list is copied, so later changes to grounds cannot alter the snapshot.
			world.last = new List<GameObject>(grounds);
		}
	}
}
