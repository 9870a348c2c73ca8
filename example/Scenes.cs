// The host's part: the four scenes of the game set up the way their scene files hold them, with blank
// placeholders for art, and the loader that the game starts with.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Scenes
{
	public static readonly string[] Languages = { "English", "Indonesian", "Japanese", "French (France)" };

	// A start of the game: the loader scene's managers and fade, kept through every load; the fade loads "InGame".
	public static void Start()
	{
		Host.Reset();
		TG_SaveLoad.isDataLoaded = false;
		Register();
		if (I2.Loc.LocalizationManager.Terms.Count == 0) Terms();
		TG_Transition transition = Placeholder.Make<TG_Transition>("Transition", null, true);
		transition.gameObject.AddComponent<Image>();
		transition.fadeDuration = 0.3f;
		transition.sceneName = "InGame";
		Managers();
		Placeholder.KeepAll();
		Placeholder.Activate();
		Host.Seconds(1f);
	}

	public static void Register()
	{
		Host.RegisterScene("InGame", InGame);
		Host.RegisterScene("SelectHeroScene", SelectHero);
		Host.RegisterScene("SelectHostageScene", SelectHostage);
		Host.RegisterScene("HeadquarterScene", Headquarter);
	}

	// The translations the scenes' Localize components show.
	static void Terms()
	{
		var terms = I2.Loc.LocalizationManager.Terms;
		terms["English"] = new Dictionary<string, string> { { "hero1", "Runner" }, { "hero2", "Smasher" }, { "passed", "Passed" } };
		terms["Indonesian"] = new Dictionary<string, string> { { "hero1", "Pelari" }, { "hero2", "Penghancur" }, { "passed", "Melewati" } };
	}

	// ---- the loader scene: the managers ----

	static void Managers()
	{
		Placeholder.Make<EventSystem>("EventSystem");
		Placeholder.Make<TG_Statistic>("Statistic");
		Costumes();
		Hostages();
		Challenges();
		Placeholder.Fill(Placeholder.Make<TG_HqManager>("HqManager"), "hqScreenCanvas");
		Placeholder.Make<TG_AudioDebugger>("AudioDebugger");
		Placeholder.Fill(Placeholder.Make<TG_SoundManager>("SoundManager"));
		TG_LanguageManager language = Placeholder.Make<TG_LanguageManager>("LanguageManager");
		language.gameObject.AddComponent<I2.Loc.SetLanguage>();
		Placeholder.Fill(Placeholder.Make<TG_GameManager>("GameManager"));
		TG_MobileManager mobile = Placeholder.Make<TG_MobileManager>("MobileManager");
		Placeholder.Fill(mobile);
		mobile.basePhpUrl = GameServer.Start();
		mobile.androidURL = "market://details?id=game";
		mobile.rateCounterUntilShowsUp = 3;
		Placeholder.Make<TG_Appflyer>("Appflyer");
		Placeholder.Fill(Placeholder.Make<TG_AdsManager>("AdsManager"));
		Placeholder.Make<TG_GoogleAnalyticManager>("GoogleAnalytic");
		Placeholder.Fill(Placeholder.Make<TG_InAppManager>("InAppManager"));
		Placeholder.Fill(Placeholder.Make<TG_SpecialEventManager>("SpecialEventManager"));
		Placeholder.Make<TG_DataFunction>("DataFunction");
	}

	// The costume list as the training screen expects it: the two special entries, then the heroes.
	static readonly string[] costumeIds = { "unlockAll", "random", "hero1", "hero2", "hero3", "hero4", "hero5", "hero6" };

	static void Costumes()
	{
		TG_CostumeManager manager = Placeholder.Make<TG_CostumeManager>("CostumeManager");
		Transform prefabs = PrefabHolder();
		manager.allCostumes = new List<TG_Costume>();
		for (int i = 0; i < costumeIds.Length; i++)
		{
			string id = costumeIds[i];
			TG_Costume costume = Placeholder.Make<TG_Costume>("Costume " + id, manager.transform);
			costume.id = id;
			costume.name = id;
			costume.languageID = id;
			costume.priceInGame = 500 * i;
			costume.inappID = id;
			costume.chance = 1;
			costume.randomHero = id == "random";
			costume.isLocked = id != "hero1" && id != "random";
			costume.costumePrefab = Hero(id, prefabs);
			costume.costumeSelectionPrefab = HeroCard(id, prefabs);
			Placeholder.Fill(costume);
			manager.allCostumes.Add(costume);
		}
		manager.selectedCostume = manager.allCostumes[2];
		Placeholder.Fill(manager);
	}

	static Transform PrefabHolder()
	{
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		return holder.transform;
	}

	// The hero a costume plays with: a falling box body with the character controller and its parts.
	static GameObject Hero(string name, Transform prefabs)
	{
		TG_CharacterController hero = Placeholder.Prefab<TG_CharacterController>("Hero " + name, prefabs);
		hero.gameObject.tag = "Player";
		hero.gameObject.layer = LayerMask.NameToLayer("Player");
		hero.rigidBody = hero.gameObject.AddComponent<Rigidbody>();
		hero.rigidBody.useGravity = true;
		BoxCollider body = hero.gameObject.AddComponent<BoxCollider>();
		body.size = new Vector3(1, 2, 1);
		hero.hSpeed = 20;
		hero.hSpeedMax = 40;
		hero.hAccelerateSpeed = 1;
		hero.vSpeed = 25;
		hero.groundDetectRadius = 0.5f;
		hero.groundMask = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Roof"));
		hero.animator = hero.gameObject.AddComponent<Animator>();
		hero.audioSource = hero.gameObject.AddComponent<AudioSource>();
		hero.healthObj = new GameObject[0];
		hero.spriteFlickers = hero.gameObject.AddComponent<TG_SpriteFlickers>();
		Placeholder.Fill(hero, "whoToFollow", "whoToFollowController", "costume", "theme");
		hero.theme = theme;
		hero.groundDetector.transform.localPosition = new Vector3(0, -1, 0);
		Placeholder.Fill(hero.spriteFlickers);
		hero.spriteFlickers.spriteRenderer.sprite = Placeholder.BlankSprite();
		hero.triggerCollider.AddComponent<BoxCollider>().isTrigger = true;
		hero.triggerCollider.AddComponent<TG_TriggerPreciseBody>();
		return hero.gameObject;
	}

	static GameObject HeroCard(string name, Transform prefabs)
	{
		TG_HeroSelection card = Placeholder.Prefab<TG_HeroSelection>("Card " + name, prefabs);
		card.gameObject.AddComponent<RectTransform>();
		Placeholder.Fill(card);
		card.character.AddComponent<SpriteRenderer>().sprite = Placeholder.BlankSprite();
		card.baseLocked.AddComponent<SpriteRenderer>();
		card.baseUnlocked.AddComponent<SpriteRenderer>();
		Animator animator = card.character.AddComponent<Animator>();
		animator.parameters = new[] { new AnimatorControllerParameter { name = "poseMode" } };
		return card.gameObject;
	}

	static void Hostages()
	{
		TG_HostageManager manager = Placeholder.Make<TG_HostageManager>("HostageManager");
		Transform prefabs = PrefabHolder();
		manager.allHostages = new List<TG_Hostage>();
		string[] names = { "Mayor", "Doctor", "Teacher" };
		for (int i = 0; i < names.Length; i++)
		{
			TG_Hostage hostage = Placeholder.Make<TG_Hostage>("Hostage " + names[i], manager.transform);
			hostage.id = "hostage" + i;
			hostage.name = names[i];
			hostage.bonusCoin = 100 * (i + 1);
			hostage.bonusGem = i + 1;
			hostage.isLocked = true;
			hostage.hostageSelectionPrefab = HeroCard(names[i], prefabs);
			Placeholder.Fill(hostage, "bonusCostume");
			manager.allHostages.Add(hostage);
		}
	}

	static void Challenges()
	{
		TG_ChallengeManager manager = Placeholder.Make<TG_ChallengeManager>("ChallengeManager");
		manager.allChallenges = new List<TG_Challenge>();
		string[] types = { "distance", "coin", "killEnemy", "jump", "getPowerUp" };
		for (int i = 0; i < 6; i++)
		{
			TG_Challenge challenge = Placeholder.Make<TG_Challenge>("Challenge " + i, manager.transform);
			challenge.id = "challenge" + i;
			challenge.title = "Challenge " + i;
			challenge.type = types[i % types.Length];
			challenge.bonusCoin = 50;
			Placeholder.Fill(challenge);
			manager.allChallenges.Add(challenge);
		}
		Placeholder.Fill(manager);
	}

	// ---- the themes: blank pieces ----

	static TG_Theme theme;

	static TG_Theme Theme(Transform prefabs)
	{
		int ground = LayerMask.NameToLayer("Ground");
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
			go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(200, 100), new Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f));
			return go;
		}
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

	static Camera SceneCamera()
	{
		Camera cam = Placeholder.Make<Camera>("Main Camera");
		cam.gameObject.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 10, -60);
		return cam;
	}

	// ---- "InGame": the main menu and the run ----

	static void InGame()
	{
		Transform prefabs = PrefabHolder();
		theme = Theme(prefabs);
		SceneCamera().gameObject.AddComponent<TG_CameraFollowTarget>();
		TG_ObjectPooler pooler = Placeholder.Make<TG_ObjectPooler>("ObjectPooler");
		Placeholder.Fill(pooler);
		Placeholder.Make<TG_Updater>("Updater");
		TG_ThemeManager themes = Placeholder.Make<TG_ThemeManager>("ThemeManager");
		themes.currentTheme = theme;
		Placeholder.Fill(themes, "currentTheme");
		TG_EnemyManager enemies = Placeholder.Make<TG_EnemyManager>("EnemyManager");
		enemies.minEnemy = 1;
		enemies.maxEnemy = 3;
		enemies.enemyPrefabs = new List<GameObject>();
		enemies.enemyBarrelPrefabs = new List<GameObject>();
		TG_ObstacleManager obstacles = Placeholder.Make<TG_ObstacleManager>("ObstacleManager");
		obstacles.minTotal = 0;
		obstacles.maxTotal = 1;
		Placeholder.Fill(obstacles);
		Placeholder.Fill(Placeholder.Make<TG_MissileManager>("MissileManager"));

		TG_StaticVars vars = Placeholder.Make<TG_StaticVars>("StaticVars");
		GameObject groundParent = new GameObject("GroundParent");
		groundParent.SetActive(false);
		groundParent.AddComponent<TG_CreateGrounds>();
		groundParent.AddComponent<TG_EnemyCreator>();
		groundParent.AddComponent<TG_ObstacleCreator>();
		vars.GroundParent = groundParent;
		vars.groundInitYViewPort = 0.3f;
		vars.groundDistanceMin = 30; vars.groundDistanceMax = 60;
		vars.groundGapRangeMin = 3; vars.groundGapRangeMax = 8;
		vars.groundHeightDiffMin = 0; vars.groundHeightDiffMax = 4;
		vars.insideBuildingAppearsEveryMin = 3; vars.insideBuildingAppearsEveryMax = 5;
		vars.diffGroundGapMax = 10; vars.diffGroundGapRangeMax = 5; vars.diffHeightDiffMax = 5; vars.diffHeightDiffRangeMax = 3;
		vars.diffGroundDistMin = 20; vars.diffGroundDistRangeMax = 10; vars.diffInsideBuildingAppearsMin = 2; vars.diffInsideBuildingAppearsRangeMax = 2;
		vars.layerMaskGround = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Roof"));
		vars.layerFloor = 1 << LayerMask.NameToLayer("Ground");
		vars.textsCollect = new List<string> { "HERO" };
		vars.createTextEvery = 40;
		vars.textChanceAppears = 100;
		vars.startSpawningEnemyBarrelAfterDist = 50;
		vars.coinPrefab = Coin(prefabs);
		Placeholder.Make<TG_PlayerManager>("PlayerManager");
		Placeholder.Fill(vars, "player");
		foreach (Component c in new Component[] { groundParent.GetComponent<TG_CreateGrounds>(), groundParent.GetComponent<TG_EnemyCreator>(), groundParent.GetComponent<TG_ObstacleCreator>() })
			Placeholder.Fill(c, "player");
		Placeholder.Make<TG_Initializer>("Initializer");
		Placeholder.Activate();
		groundParent.SetActive(true);
	}

	static GameObject Coin(Transform prefabs)
	{
		TG_Coin coin = Placeholder.Prefab<TG_Coin>("Coin", prefabs);
		coin.gameObject.tag = "Coin";
		coin.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
		coin.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		Placeholder.Fill(coin);
		return coin.gameObject;
	}

	// ---- the other scenes ----

	static void SelectHero()
	{
		SceneCamera();
		Placeholder.Activate();
	}

	static void SelectHostage()
	{
		SceneCamera();
		Placeholder.Activate();
	}

	static void Headquarter()
	{
		SceneCamera();
		Placeholder.Activate();
	}
}
