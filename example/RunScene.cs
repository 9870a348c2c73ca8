// The host's part of the "InGame" scene: the run's world, the hero and what lies on the way, as the scene
// file holds them, with blank placeholders for art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static partial class Scenes
{
	// The hero a costume plays with: a falling box body with the character controller and its parts.
	static GameObject Hero(string name, Transform prefabs)
	{
		// The hero is built under the prefab holder, so it stays asleep and only its Instantiate
		// copies run. Each costume name gives its own prefab, such as "Hero hero1", and its own
		// bullet and effects below.
		TG_CharacterController hero = Placeholder.Prefab<TG_CharacterController>("Hero " + name, prefabs);
		hero.gameObject.tag = "Player";
		hero.gameObject.layer = LayerMask.NameToLayer("Player");
		hero.rigidBody = hero.gameObject.AddComponent<Rigidbody>();
		hero.rigidBody.useGravity = true;
		BoxCollider body = hero.gameObject.AddComponent<BoxCollider>();
		body.size = new Vector3(1, 2, 1);
		hero.hSpeed = 10;
		hero.hSpeedMax = 20;
		hero.hAccelerateSpeed = 0.5f;
		hero.vSpeed = 10;
		hero.planeVSpeed = 10;
		hero.flySpeed = 30;
		hero.flyY = 20;
		hero.groundDetectRadius = 0.5f;
		// One bit for each of the Ground and Roof layers. If those layers were 8 and 9, the mask
		// would be 256 | 512 = 768. The blob projector gets the same mask, and
		// vars.layerMaskGround is built the same way in Run.
		hero.groundMask = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Roof"));
		hero.animator = hero.gameObject.AddComponent<Animator>();
		hero.audioSource = hero.gameObject.AddComponent<AudioSource>();
		hero.healthObj = new GameObject[0];
		hero.spriteFlickers = hero.gameObject.AddComponent<TG_SpriteFlickers>();
		// The hero's own parts (Fill would otherwise share the first hero's, all prefabs having one holder).
		hero.drone = Placeholder.Make<TG_Drone>("drone", hero.transform);
		hero.blobProjector = Placeholder.Make<TG_BlobProjector>("blobProjector", hero.transform);
		hero.shootDrone = Placeholder.Make<TG_ShootDrone>("shootDrone", hero.transform);
		// This is set before Fill, which fills only null fields, so the drone keeps this hero.
		hero.shootDrone.charControl = hero;
		// The bullet has gravity off, so once it is pushed it is not pulled down.
		TG_Bullet bullet = Placeholder.Prefab<TG_Bullet>("Bullet " + name, prefabs);
		bullet.gameObject.AddComponent<Rigidbody>().useGravity = false;
		bullet.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
		hero.shootDrone.prefabBullet = bullet.gameObject;
		// Fill creates and fills only the parts it makes itself. It skips fields that are already
		// set, so the hand-made drone and sprite flickers each need their own Fill call.
		Placeholder.Fill(hero.shootDrone);
		// The four named fields stay null. Run later sets theme on every costume's prefab, once
		// the theme exists.
		Placeholder.Fill(hero, "whoToFollow", "whoToFollowController", "costume", "theme");
		// This moves the child that Fill made for groundDetector to the feet. The 1×2×1 body box
		// is centred on the root, so its bottom edge is at y = -1.
		hero.groundDetector.transform.localPosition = new Vector3(0, -1, 0);
		Placeholder.Fill(hero.spriteFlickers);
		// Fill gave the flicker a SpriteRenderer child with no sprite. The blank sprite gives it
		// something to draw, and the ghost trail reuses this renderer.
		hero.spriteFlickers.spriteRenderer.sprite = Placeholder.BlankSprite();
		hero.triggerCollider.tag = "Player";
		// The trigger is 1.5 wide, half a unit wider than the solid body, so pickups register a
		// little before contact.
		Trigger(hero.triggerCollider, new Vector3(1.5f, 2, 1));
		hero.triggerCollider.AddComponent<TG_TriggerPreciseBody>();
		hero.drone.gameObject.tag = "Drone";
		Trigger(hero.drone.gameObject, new Vector3(4, 4, 1));
		// The drone's 4×4 trigger is made first, then the drone is hidden until the game turns it
		// on. The shield and balloon below are hidden the same way.
		hero.drone.gameObject.SetActive(false);
		hero.shieldObj.SetActive(false);
		Placeholder.Fill(hero.particleTrailPlane.AddComponent<TG_ParticlePlane>());
		hero.balloonChatGameObject.SetActive(false);
		hero.blobProjector.character = hero.transform;
		hero.blobProjector.groundLayer = hero.groundMask;
		// The Animator was added to the hero root itself, so this SpriteRenderer also sits on the
		// root.
		hero.animator.gameObject.AddComponent<SpriteRenderer>();
		hero.gameObject.AddComponent<TG_PosXLimiter>().maxX = 500;
		// The costume's own effects: the start hero's trails; bats, cracks and thrown props on the hero
		// that joins a party when no other hero is unlocked.
		if (name == "hero1") Trails(hero);
		// Names are compared exactly, so any other costume gets neither set of effects.
		if (name == "unlockAll") BatsCracksAndProps(hero, prefabs);
		return hero.gameObject;
	}

	// Fire at the feet while the hero runs on a roof, and fading copies of its picture behind it.
	static void Trails(TG_CharacterController hero)
	{
		TG_FireTrail fire = hero.gameObject.AddComponent<TG_FireTrail>();
		fire.charControl = hero;
		// The fire sits under groundDetector, so Trails must run after that child has been moved
		// to y = -1.
		fire.particleFireTrail = Placeholder.Make<ParticleSystem>("particleFireTrail", hero.groundDetector.transform);
		TG_GhostTrail ghost = hero.gameObject.AddComponent<TG_GhostTrail>();
		// This is the renderer that Fill created and that received the blank sprite, so Trails
		// also depends on that earlier step.
		ghost.spriteRenderer = hero.spriteFlickers.spriteRenderer;
		ghost.rootTransform = hero.transform;
	}

	// Bats circling the hero and flying out, cracks where its feet hit the roof, props thrown up in bursts.
	static void BatsCracksAndProps(TG_CharacterController hero, Transform prefabs)
	{
		// This local Art hides Scenes.Art. It returns a sleeping prefab with a SpriteRenderer and
		// the shared blank sprite, not a bare Sprite.
		GameObject Art(string name)
		{
			SpriteRenderer art = Placeholder.Prefab<SpriteRenderer>(name, prefabs);
			art.sprite = Placeholder.BlankSprite();
			return art.gameObject;
		}
		GameObject bat = Art("Bat");
		bat.AddComponent<TG_Bat>();
		hero.gameObject.AddComponent<TG_BatTrail>().bat = bat;
		TG_HulkCrack crack = hero.gameObject.AddComponent<TG_HulkCrack>();
		crack.charControl = hero;
		// Make<Transform> finds the built-in Transform through GetComponent and adds none. The
		// child is placed at the same foot height, y = -1, as the ground detector.
		crack.legPosition = Placeholder.Make<Transform>("legPosition", hero.transform);
		crack.legPosition.localPosition = new Vector3(0, -1, 0);
		crack.prefabs = new List<GameObject> { Art("Crack0"), Art("Crack1") };
		TG_FXThingThrowed props = hero.gameObject.AddComponent<TG_FXThingThrowed>();
		props.prefabs = new List<GameObject> { Art("Brick"), Art("Can") };
		// Each prop prefab gets a Rigidbody, so the thrown copies can take velocities and fall.
		foreach (GameObject prop in props.prefabs) prop.AddComponent<Rigidbody>();
		props.burstNumber = 3;
		// The x bounds run from -6 to 2 and the y bounds from 8 to 14. Spin is only about z, from
		// -10 to 10, and bursts of 3 are spaced 1 to 2 apart.
		props.velMin = new Vector3(-6, 8, 0);
		props.velMax = new Vector3(2, 14, 0);
		props.angVelMin = new Vector3(0, 0, -10);
		props.angVelMax = new Vector3(0, 0, 10);
		props.minDelay = 1;
		props.maxDelay = 2;
	}

	// ---- the themes: blank pieces ----

	static TG_Theme theme;

	/// <summary>
	/// Builds the single "city" theme out of sleeping prefabs under the holder.
	/// </summary>
	static TG_Theme Theme(Transform prefabs)
	{
		int ground = LayerMask.NameToLayer("Ground");
		// Only solid pieces get a BoxCollider and the Ground layer, which the hero's mask and the
		// run's masks include. Front pieces are pictures with no collider.
		GameObject Piece(string name, bool solid, string tag)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(prefabs, false);
			go.AddComponent<MeshRenderer>();
			if (solid) { go.AddComponent<BoxCollider>(); go.layer = ground; }
			if (tag != null) go.tag = tag;
			return go;
		}
		GameObject Art(string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(prefabs, false);
			// The 2000×1000 texture gives each backdrop sprite, at Sprite.Create's default 100
			// pixels per unit, a size of 20×10 world units.
			go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(2000, 1000), new Rect(0, 0, 2000, 1000), new Vector2(0.5f, 0.5f));
			if (name == "cloud") go.AddComponent<TG_Cloud>();
			return go;
		}
		// The roof is solid but untagged. The four side pieces are solid and tagged "Ground".
		var pieces = new TG_GroundPrefabs
		{
			roof = Piece("roof", true, null),
			frontTop = Piece("frontTop", false, null),
			frontMid = Piece("frontMid", false, null),
			frontLeft = Piece("frontLeft", false, null),
			sideTopLeft = Piece("sideTopLeft", true, "Ground"),
			sideTopRight = Piece("sideTopRight", true, "Ground"),
			sideLeft = Piece("sideLeft", true, "Ground"),
			sideRight = Piece("sideRight", true, "Ground"),
			insideWalls = new List<GameObject> { Piece("insideWall", false, null) },
		};
		pieces.insideWalls[0].transform.localScale = new Vector3(4, 4, 1);
		// The obstacle list starts empty. Run adds the ground obstacle prefab to it later.
		return new TG_Theme
		{
			id = "city",
			groundPrefabs = new List<TG_GroundPrefabs> { pieces },
			obstaclePrefabs = new List<GameObject>(),
			cloudPrefabs = new List<GameObject> { Art("cloud") },
			foregroundPrefabs = new List<GameObject> { Art("foreground") },
			building0ParallaxPrefab = new List<GameObject> { Art("building0") },
			building1ParallaxPrefab = new List<GameObject> { Art("building1") },
			building2ParallaxPrefab = new List<GameObject> { Art("building2") },
		};
	}

	// The run's world: managers, the ground builder and its settings, the prefabs of what lies on the way.
	static void Run(TG_StaticVars vars, Transform prefabs)
	{
		// Every hero plays in the city theme (its pieces belong to this scene).
		foreach (TG_Costume costume in TG_CostumeManager.instance.allCostumes)
			costume.costumePrefab.GetComponent<TG_CharacterController>().theme = theme;
		// These managers are made with no parent, so they are inactive and listed for the next
		// Placeholder.Activate. They wake in the order they are made here.
		TG_ObjectPooler pooler = Placeholder.Make<TG_ObjectPooler>("ObjectPooler");
		Placeholder.Fill(pooler);
		Placeholder.Make<TG_Updater>("Updater");
		TG_ThemeManager themes = Placeholder.Make<TG_ThemeManager>("ThemeManager");
		themes.currentTheme = theme;
		// currentTheme is on the skip list so that, if the static theme were still null, Fill
		// would not put a blank TG_Theme in its place.
		Placeholder.Fill(themes, "currentTheme");
		TG_EnemyManager enemies = Placeholder.Make<TG_EnemyManager>("EnemyManager");
		enemies.minEnemy = 1;
		enemies.maxEnemy = 3;
		enemies.enemyPrefabs = new List<GameObject> { Enemy<TG_EnemyController>("Enemy", prefabs).gameObject };
		// The barrel-pushing enemy carries its own barrel prefab: tagged "Barrel", with a solid
		// box and a 100×100 picture.
		TG_EnemyPushBarrel pusher = Enemy<TG_EnemyPushBarrel>("EnemyPusher", prefabs);
		Rigidbody barrel = Placeholder.Prefab<Rigidbody>("Barrel", prefabs);
		barrel.gameObject.tag = "Barrel";
		barrel.gameObject.AddComponent<BoxCollider>();
		barrel.gameObject.AddComponent<TG_BarrelRigidBody>();
		Sprite2D(barrel.gameObject);
		pusher.barrelPrefab = barrel.gameObject;
		enemies.enemyBarrelPrefabs = new List<GameObject> { pusher.gameObject };
		TG_ObstacleManager obstacles = Placeholder.Make<TG_ObstacleManager>("ObstacleManager");
		obstacles.minTotal = 0;
		obstacles.maxTotal = 2;
		// Only the ground obstacle has gravity, so it falls onto the roof while the air obstacle
		// stays where it is placed. Each obstacle gets a 150×100 picture child and its own hit
		// effect, such as "AirObstacleHit".
		GameObject Obstacle(string name, bool falls)
		{
			TG_ObstacleController obstacle = Placeholder.Prefab<TG_ObstacleController>(name, prefabs);
			obstacle.gameObject.tag = "Obstacle";
			obstacle.gameObject.AddComponent<Rigidbody>().useGravity = falls;
			obstacle.gameObject.AddComponent<BoxCollider>();
			Sprite2D(new GameObject("sprite"), 150, 100).transform.SetParent(obstacle.transform, false);
			obstacle.fxHitPrefab = Effect(name + "Hit", prefabs);
			Placeholder.Fill(obstacle);
			return obstacle.gameObject;
		}
		obstacles.prefabs = new List<GameObject> { Obstacle("Obstacle", true) };
		// The same ground obstacle object is now listed by both the obstacle manager and the
		// theme.
		theme.obstaclePrefabs.Add(obstacles.prefabs[0]);
		obstacles.prefabsAir = new List<GameObject> { Obstacle("AirObstacle", false) };
		Placeholder.Fill(obstacles);
		TG_MissileManager missiles = Placeholder.Make<TG_MissileManager>("MissileManager");
		TG_Missile missile = Placeholder.Prefab<TG_Missile>("Missile", prefabs);
		missile.gameObject.tag = "Missile";
		missile.gameObject.AddComponent<Rigidbody>().useGravity = false;
		// The missile box is 8 long on z and floats with gravity off. The warning sign is a bare
		// Animator prefab.
		missile.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1, 8);
		missile.fxHitPrefab = Effect("MissileHit", prefabs);
		Placeholder.Fill(missile);
		missiles.prefabMissile = missile.gameObject;
		missiles.prefabSign = Placeholder.Prefab<Animator>("MissileSign", prefabs).gameObject;
		vars.startSpawningMissileAfterDist = 150;

		// The layers behind and in front of the run, each scrolling against the leader at its own rate.
		GameObject Layer<T>(string name, float speed, float y, float z) where T : TG_CreateAnotherOnTheEnd
		{
			// Layers are made parentless, so they wait for Activate. The far layers have larger
			// negative speeds (clouds -0.9 at z 30, nearest building -0.4 at z 20), while the
			// foreground is +0.3 at z -5.
			T layer = Placeholder.Make<T>(name);
			layer.minCount = 4;
			layer.speed = speed;
			layer.transform.position = new Vector3(0, y, z);
			return layer.gameObject;
		}
		vars.CloudParent = Layer<TG_CreateClouds>("CloudParent", -0.9f, 0, 30);
		vars.Background0Parent = Layer<TG_CreateBackground0>("Background0Parent", -0.8f, 5, 40);
		vars.Background1Parent = Layer<TG_CreateBackground1>("Background1Parent", -0.6f, 3, 30);
		vars.Background2Parent = Layer<TG_CreateBackground2>("Background2Parent", -0.4f, 0, 20);
		vars.ForegroundParent = Layer<TG_CreateForeground>("ForegroundParent", 0.3f, -8, -5);
		vars.ObjectParent = Placeholder.Make<Transform>("ObjectParent").gameObject;
		vars.cloudYMin = 15; vars.cloudYMax = 30; vars.cloudSpeedMin = 1; vars.cloudSpeedMax = 3;

		GameObject groundParent = new GameObject("GroundParent");
		// The object is deactivated before its components are added. Otherwise Unity would run
		// their Awake at once, before Fill and the vars settings below. Keep later lists it for
		// Activate.
		groundParent.SetActive(false);
		groundParent.AddComponent<TG_CreateGrounds>().insideBuildingHeight = 9;
		groundParent.AddComponent<TG_EnemyCreator>();
		groundParent.AddComponent<TG_ObstacleCreator>();
		vars.GroundParent = groundParent;
		vars.groundInitYViewPort = 0.3f;
		vars.groundDistanceMin = 60; vars.groundDistanceMax = 100;
		vars.groundGapRangeMin = 3; vars.groundGapRangeMax = 8;
		vars.groundHeightDiffMin = 0; vars.groundHeightDiffMax = 4;
		vars.insideBuildingAppearsEveryMin = 3; vars.insideBuildingAppearsEveryMax = 5;
		vars.diffGroundGapMax = 10; vars.diffGroundGapRangeMax = 5; vars.diffHeightDiffMax = 5; vars.diffHeightDiffRangeMax = 3;
		vars.diffGroundDistMin = 40; vars.diffGroundDistRangeMax = 10; vars.diffInsideBuildingAppearsMin = 2; vars.diffInsideBuildingAppearsRangeMax = 2;
		// This matches the hero's ground mask. layerFloor keeps only the Ground bit, leaving out
		// Roof.
		vars.layerMaskGround = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Roof"));
		vars.layerFloor = 1 << LayerMask.NameToLayer("Ground");
		vars.textsCollect = new List<string> { "HERO" };
		vars.createTextEvery = 40;
		vars.textChanceAppears = 100;
		vars.startSpawningEnemyBarrelAfterDist = 50;
		vars.coinPrefab = Coin(prefabs);
		vars.markerPrefabs = new List<GameObject> { new GameObject("CoinMarker"), new GameObject("PowerupMarker") };
		foreach (GameObject marker in vars.markerPrefabs) marker.transform.SetParent(prefabs, false);
		GameObject layout = new GameObject("CoinLayout");
		layout.transform.SetParent(prefabs, false);
		// The last point is the only one with x = 4, so it becomes "PowerupMarker". The other
		// three are "Coin" at (0,0), (1,0) and (2,1).
		foreach (Vector3 at in new[] { new Vector3(0, 0), new Vector3(1, 0), new Vector3(2, 1), new Vector3(4, 0) })
		{
			GameObject marker = new GameObject(at.x == 4 ? "PowerupMarker" : "Coin");
			marker.transform.SetParent(layout.transform, false);
			marker.transform.localPosition = at;
		}
		vars.coinLayoutPrefabs = new List<GameObject> { layout };
		GameObject powerup = new GameObject("PowerUp");
		powerup.transform.SetParent(prefabs, false);
		powerup.tag = "PowerUp";
		// The power-up is a 1×1×1 trigger tagged "PowerUp". The letter below gets the same kind of
		// trigger.
		Trigger(powerup, Vector3.one);
		vars.powerupPrefab = powerup;
		TG_Letter letter = Placeholder.Prefab<TG_Letter>("Letter", prefabs);
		letter.gameObject.tag = "letter";
		Trigger(letter.gameObject, Vector3.one);
		Placeholder.Fill(letter);
		vars.textPrefab = letter.gameObject;
		vars.particlePow = new List<GameObject> { Effect("Pow", prefabs) };
		vars.particleCrash = Effect("Crash", prefabs);
		vars.particlePuff = Effect("Puff", prefabs);
		vars.particleBoom = Effect("Boom", prefabs);
		foreach (Component c in new Component[] { groundParent.GetComponent<TG_CreateGrounds>(), groundParent.GetComponent<TG_EnemyCreator>(), groundParent.GetComponent<TG_ObstacleCreator>() })
			Placeholder.Fill(c, "player");
		Placeholder.Keep(groundParent);
		RunScreens(vars, prefabs);
	}

	/// <summary>
	/// Set by RunScreens before any Screen call, because Screen parents every screen to it.
	/// </summary>
	static Transform canvas;

	// A screen of the run's canvas; it starts hidden unless shown is set.
	static T Screen<T>(string name, bool shown = false) where T : Component
	{
		T screen = Placeholder.Make<T>(name, canvas, true);
		screen.gameObject.SetActive(shown);
		// Screens whose own type is Image, such as whiteBG, already have one from Make, so no
		// second Image is added.
		if (screen.GetComponent<Image>() == null) screen.gameObject.AddComponent<Image>();
		return screen;
	}

	// A blank screen with its fade, the way TG_UIAnimations plays it.
	static TG_UIAnimations Animation(GameObject screen)
	{
		TG_UIAnimations anim = screen.GetComponent<TG_UIAnimations>() ?? screen.AddComponent<TG_UIAnimations>();
		// Both fades go into tweens, and neither has an onComplete.
		anim.tweens = new List<DOTweenAnimation> { Anim(screen, "fadeIn"), Anim(screen, "fadeOut") };
		anim.tweens2 = new List<DOTweenAnimation>();
		return anim;
	}

	static Button UIButton(string name, Transform parent)
	{
		Button button = Placeholder.Make<Button>(name, parent, true);
		button.gameObject.AddComponent<Image>();
		return button;
	}

	// The run's screens: the in-game bar, the new hero, the power-up choices, the letters, the tutorial
	// and the friends' boards.
	static void RunScreens(TG_StaticVars vars, Transform prefabs)
	{
		// The run canvas has no parent, so it sleeps until Activate. Its screens are children and
		// wake with it, unless they were set inactive.
		canvas = Placeholder.Make<RectTransform>("RunCanvas", null, true);
		TG_InGameMenuBar bar = Screen<TG_InGameMenuBar>("InGameMenuBar", true);
		bar.sliderFuel = Placeholder.Make<Slider>("sliderFuel", bar.transform, true);
		bar.sliderFuelObject = bar.sliderFuel.gameObject;
		Anim(bar.sliderFuelObject, "fadeIn");
		Anim(bar.sliderFuelObject, "fadeOut");
		// The tweens are attached first, and then the slider is hidden until the game shows it.
		bar.sliderFuelObject.SetActive(false);
		bar.imageParent = Placeholder.Make<Image>("imageParent", bar.transform, true).gameObject;
		Anim(bar.imageParent, "fadeIn");
		bar.reviveUI = Placeholder.Make<Image>("reviveUI", bar.transform, true).gameObject;
		bar.reviveAdsButton = UIButton("reviveAds", bar.reviveUI.transform);
		bar.reviveGemButton = UIButton("reviveGem", bar.reviveUI.transform);
		bar.reviveNoButton = UIButton("reviveNo", bar.reviveUI.transform);
		bar.reviveUI.SetActive(false);
		vars.inGameMenuBar = bar;

		TG_NewHeroJoins newHero = Screen<TG_NewHeroJoins>("NewHeroJoins");
		newHero.uiAnimation = Animation(newHero.gameObject);
		newHero.heroPlaceHolder = Placeholder.Make<RectTransform>("heroPlaceHolder", newHero.transform, true).gameObject;
		Placeholder.Make<RectTransform>("hero", newHero.heroPlaceHolder.transform, true);
		Button join = UIButton("Join", newHero.transform);
		// The order is: add the new hero, resume time, then fade this screen out.
		join.onClick.AddListener(() => { vars.CreateNewHero(); vars.ResumeTime(); newHero.uiAnimation.FadeOut(); });
		vars.newHeroJoinsUI = newHero;
		vars.whiteBG = Screen<Image>("whiteBG").gameObject;
		Anim(vars.whiteBG, "fadeIn");
		Anim(vars.whiteBG, "fadeOut");

		// The extra-life OK button only resumes time and fades. Every other OK button gives the
		// power-up and fades, without calling ResumeTime.
		TG_PowerUpUI PowerUp(string name, bool extraLife = false)
		{
			TG_PowerUpUI ui = Screen<TG_PowerUpUI>(name);
			ui.uiAnimation = Animation(ui.gameObject);
			Button ok = UIButton("OK", ui.transform);
			if (extraLife) ok.onClick.AddListener(() => { vars.ResumeTime(); ui.uiAnimation.FadeOut(); });
			else ok.onClick.AddListener(() => { vars.GivePlayerPowerUp(); ui.uiAnimation.FadeOut(); });
			return ui;
		}
		vars.motorPowerUpUI = PowerUp("MotorPowerUp");
		vars.dronePowerUpUI = PowerUp("DronePowerUp");
		vars.planePowerUpUI = PowerUp("PlanePowerUp");
		vars.horseyPowerUpUI = PowerUp("HorseyPowerUp");
		vars.shootDronePowerUpUI = PowerUp("ShootDronePowerUp");
		vars.ufoPowerUpUI = PowerUp("UfoPowerUp");
		vars.extraLifeUI = PowerUp("ExtraLife", true);

		TG_LetterUI letters = Screen<TG_LetterUI>("LetterUI");
		Animation(letters.gameObject);
		Text letterText = Placeholder.Prefab<Text>("letter", prefabs);
		letterText.gameObject.AddComponent<RectTransform>();
		letters.basetextPrefab = letterText.gameObject;
		// Letter texts are copied from the sleeping prefab and placed directly under the letter
		// screen.
		letters.textParent = letters.transform;
		vars.letterScreen = letters;

		TG_TutorialScreen tutorial = Screen<TG_TutorialScreen>("TutorialScreen", true);
		// Each tutorial step is one hidden Text whose words are its own name, wrapped in a
		// one-element array.
		GameObject[] Lines(string name)
		{
			Text line = Placeholder.Make<Text>(name, tutorial.transform, true);
			line.text = name;
			line.gameObject.SetActive(false);
			return new[] { line.gameObject };
		}
		tutorial.tapEnemy = Lines("Tap to smash the enemy");
		tutorial.tapCoin = Lines("Tap to take the coins");
		tutorial.tapObstacle = Lines("Jump over the obstacle");
		tutorial.tapJump = Lines("Tap to jump the gap");
		tutorial.tapJump2 = Lines("Tap again for a double jump");
		tutorial.tapFinished = Lines("Well done");
		vars.tutorialScreen = tutorial;
		vars.tutorialBlind = Placeholder.Make<Image>("tutorialBlind", tutorial.transform, true);
		Anim(vars.tutorialBlind.gameObject, "fadeIn");
		Anim(vars.tutorialBlind.gameObject, "fadeOut");
		// The finger and go pictures share one group, and vars keeps only their transforms.
		GameObject taps = Placeholder.Make<RectTransform>("taps", tutorial.transform, true).gameObject;
		vars.fingerTap = Placeholder.Make<Image>("fingerTap", taps.transform, true).transform;
		vars.goTap = Placeholder.Make<Image>("goTap", taps.transform, true).transform;

		TG_Papan papan = Placeholder.Prefab<TG_Papan>("Papan", prefabs);
		Placeholder.Fill(papan);
		vars.prefabPapanFoto = papan.gameObject;
		vars.textPassed = Placeholder.Make<Text>("textPassed", canvas, true);
		vars.textPassed.gameObject.SetActive(false);
		Anim(vars.textPassed.gameObject, "fadeIn");
		// These labels start with English words set directly on the Text.
		vars.textPassedLocalize = Placeholder.Make<Text>("textPassedLocalize", canvas, true);
		vars.textPassedLocalize.text = "Passed";
		vars.textPassedLocalize2 = Placeholder.Make<Text>("textPassedLocalize2", canvas, true);
		vars.textPassedLocalize2.text = "Your best";
	}

	/// <summary>
	/// Adds a new trigger box each call, so the hero's solid body box and its separate trigger
	/// child never share a collider.
	/// </summary>
	static BoxCollider Trigger(GameObject go, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		return box;
	}

	/// <summary>
	/// At 100 pixels per unit, the default 100×100 picture is 1×1 unit, and the 150×100 obstacle
	/// picture is 1.5×1.
	/// </summary>
	static SpriteRenderer Sprite2D(GameObject go, int w = 100, int h = 100)
	{
		SpriteRenderer r = go.AddComponent<SpriteRenderer>();
		r.sprite = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
		return r;
	}

	// A roof enemy: a solid box with the controller on the root, its picture on a child.
	static T Enemy<T>(string name, Transform prefabs) where T : TG_EnemyController
	{
		T enemy = Placeholder.Prefab<T>(name, prefabs);
		enemy.gameObject.tag = "Enemy";
		// The enemy's solid box has the same 1×2×1 size as the hero's body, and its picture sits
		// on a child.
		enemy.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		GameObject picture = new GameObject("sprite");
		picture.transform.SetParent(enemy.transform, false);
		Sprite2D(picture);
		return enemy;
	}

	// A pooled effect: particles sent back to the pool after their time.
	static GameObject Effect(string name, Transform prefabs)
	{
		ParticleSystem effect = Placeholder.Prefab<ParticleSystem>(name, prefabs);
		// Each copy of the effect carries TG_DestroyAfterSecond.
		effect.gameObject.AddComponent<TG_DestroyAfterSecond>();
		return effect.gameObject;
	}

	static GameObject Coin(Transform prefabs)
	{
		TG_Coin coin = Placeholder.Prefab<TG_Coin>("Coin", prefabs);
		coin.gameObject.tag = "Coin";
		coin.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
		coin.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		coin.speed = 60;
		// Fill runs after the tag, picture, trigger and speed are set, so it only fills the fields
		// still left empty.
		Placeholder.Fill(coin);
		return coin.gameObject;
	}
}
