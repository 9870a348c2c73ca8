// The host's part: the four scenes of the game set up the way their scene files hold them, with blank
// placeholders for art, and the loader that the game starts with.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static partial class Scenes
{
	/// <summary>
	/// Four language names; Terms below fills the term tables of only the first two itself and
	/// leaves the rest to ScreenTerms.
	/// </summary>
	public static readonly string[] Languages = { "English", "Indonesian", "Japanese", "French (France)" };

	// A start of the game: the loader scene's managers and fade, kept through every load; the fade loads "InGame".
	public static void Start()
	{
		// Comes first, so every object made below belongs to this start rather than to an earlier
		// one in the same process.
		Host.Reset("Loader");
		// The same phone each time: the example and the tests replay the same draws.
		Random.InitState(1);
		// A static flag that would otherwise keep its value from an earlier Start in the same
		// process, such as the one Session.Menus runs before RandomHeroForANewPlayer runs its own.
		TG_SaveLoad.isDataLoaded = false;
		// The scene names must be registered before the fade or any button loads one; "InGame" is
		// the name the transition below loads.
		Register();
		// The term tables outlive a restart, so on a second Start they are already filled and
		// Terms is skipped rather than run again.
		if (I2.Loc.LocalizationManager.Terms.Count == 0) Terms();
		TG_Transition transition = Placeholder.Make<TG_Transition>("Transition", null, true);
		transition.gameObject.AddComponent<Image>();
		transition.fadeDuration = 0.3f;
		transition.sceneName = "InGame";
		// Made after the transition, so by the time KeepAll runs, the fade and every manager exist
		// and are all kept.
		Managers();
		Placeholder.KeepAll();
		Placeholder.Activate();
		// One second of play, longer than the 0.3 s fade, before Start returns.
		Host.Seconds(1f);
	}

	public static void Register()
	{
		Host.RegisterScene("InGame", InGame);
		Host.RegisterScene("SelectHeroScene", SelectHero);
		Host.RegisterScene("SelectHostageScene", SelectHostage);
		Host.RegisterScene("HeadquarterScene", Headquarter);
	}

	// The translations the scenes' Localize components show, in each of the four languages.
	static void Terms()
	{
		var terms = I2.Loc.LocalizationManager.Terms;
		// The keys hero1 and hero2 are costume ids, which Costumes also uses as each costume's
		// languageID.
		terms["English"] = new Dictionary<string, string> { { "hero1", "Runner" }, { "hero2", "Smasher" }, { "passed", "Passed" } };
		terms["Indonesian"] = new Dictionary<string, string> { { "hero1", "Pelari" }, { "hero2", "Penghancur" }, { "passed", "Melewati" } };
		ScreenTerms();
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
		// The same GameServer.Start() result also becomes the connection check's URL in
		// ServiceScreens.
		mobile.basePhpUrl = GameServer.Start();
		GameServer.ShareImageUrls = new List<string> { "http://127.0.0.1/share0.png" };
		GameServer.UpdateText = "A new version is available.";
		GameServer.UpdateLink = "http://127.0.0.1/update";
		mobile.androidURL = "market://details?id=game";
		mobile.rateCounterUntilShowsUp = 3;
		Placeholder.Make<TG_Appflyer>("Appflyer");
		Placeholder.Fill(Placeholder.Make<TG_AdsManager>("AdsManager"));
		Placeholder.Make<TG_GoogleAnalyticManager>("GoogleAnalytic");
		TG_FacebookController facebook = Placeholder.Make<TG_FacebookController>("FacebookController");
		facebook.googlePlayUrl = "http://127.0.0.1/game";
		facebook.featureImagesUrl = new[] { "http://127.0.0.1/share0.png" };
		facebook.maxFriends = 10;
		Placeholder.Fill(facebook, "myData");
		Placeholder.Fill(Placeholder.Make<TG_InAppManager>("InAppManager"));
		Products();
		TG_SpecialEventManager events = Placeholder.Make<TG_SpecialEventManager>("SpecialEventManager");
		// Start month 12 and end month 1: the window runs across the turn of the year. The reward
		// list is empty but not null.
		events.eventData = new[] { new TG_SpecialEventManager.EventData { eventName = "Christmas", repeatYearly = true,
			eventStartMonth = 12, eventStartDay = 20, eventEndMonth = 1, eventEndDay = 5, eventReward = new TG_SpecialEventManager.EventReward[0] } };
		Placeholder.Make<TG_DataFunction>("DataFunction");
	}

	// The costume list as the training screen expects it: the two special entries, then the heroes.
	static readonly string[] costumeIds = { "unlockAll", "random", "hero1", "hero2", "hero3", "hero4", "hero5", "hero6" };

	/// <summary>
	/// Each costume is a child of the manager, so it is kept through loads with it. Its prefabs sit
	/// under the manager's inactive holder.
	/// </summary>
	static void Costumes()
	{
		TG_CostumeManager manager = Placeholder.Make<TG_CostumeManager>("CostumeManager");
		Transform prefabs = PrefabHolder(manager.transform);
		manager.allCostumes = new List<TG_Costume>();
		for (int i = 0; i < costumeIds.Length; i++)
		{
			string id = costumeIds[i];
			TG_Costume costume = Placeholder.Make<TG_Costume>("Costume " + id, manager.transform);
			costume.id = id;
			costume.name = id;
			costume.languageID = id;
			// The price grows with the index: unlockAll 0, random 500, hero1 1000, hero2 1500, and
			// so on up to hero6 at 3500.
			costume.priceInGame = 500 * i;
			costume.inappID = id;
			costume.chance = 1;
			costume.randomHero = id == "random";
			// Only hero1 and the random entry start unlocked; unlockAll and hero2 to hero6 start
			// locked.
			costume.isLocked = id != "hero1" && id != "random";
			costume.costumePrefab = Hero(id, prefabs);
			costume.costumeSelectionPrefab = HeroCard(id, prefabs);
			Placeholder.Fill(costume);
			manager.allCostumes.Add(costume);
		}
		// Index 2 is hero1, the one unlocked hero, so the game starts with it selected.
		manager.selectedCostume = manager.allCostumes[2];
		// GetRange(2, 6) takes hero1 to hero6, which leaves the two special entries out of the
		// draw.
		manager.gathacableCostumes = manager.allCostumes.GetRange(2, costumeIds.Length - 2);
		Placeholder.Fill(manager);
	}

	// Prefabs sit under an inactive holder; a manager kept through loads keeps its holder as a child.
	static Transform PrefabHolder(Transform parent = null)
	{
		GameObject holder = new GameObject("Prefabs");
		// Deactivated before it gets children, so nothing put under it is active in the hierarchy.
		// With a null parent the holder stays at the scene root.
		holder.SetActive(false);
		holder.transform.SetParent(parent, false);
		return holder.transform;
	}

	static GameObject HeroCard(string name, Transform prefabs)
	{
		TG_HeroSelection card = Placeholder.Prefab<TG_HeroSelection>("Card " + name, prefabs);
		card.gameObject.AddComponent<RectTransform>();
		// Fill comes first because the lines below use card.character, baseLocked and baseUnlocked
		// as objects already in place.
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
		Transform prefabs = PrefabHolder(manager.transform);
		manager.allHostages = new List<TG_Hostage>();
		string[] names = { "Mayor", "Doctor", "Teacher" };
		for (int i = 0; i < names.Length; i++)
		{
			TG_Hostage hostage = Placeholder.Make<TG_Hostage>("Hostage " + names[i], manager.transform);
			hostage.id = "hostage" + i;
			hostage.name = names[i];
			// The bonuses rise with the index: Mayor gets 100 coins and 1 gem, Doctor 200 and 2,
			// Teacher 300 and 3.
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
		// Six challenges share five types. i % 5 gives challenge5 the type "distance" again, so
		// the distance goals are 50 for challenge0 and 300 for challenge5.
		for (int i = 0; i < 6; i++)
		{
			TG_Challenge challenge = Placeholder.Make<TG_Challenge>("Challenge " + i, manager.transform);
			challenge.id = "challenge" + i;
			challenge.title = "Challenge " + i;
			challenge.type = types[i % types.Length];
			challenge.bonusCoin = 50;
			challenge.androidAchievementID = "achievement" + i;
			switch (challenge.type) { case "distance": challenge.distanceOneTime = 50 * (i + 1); break; case "coin": challenge.collectCoinTotal = 20; break;
				// Each challenge sets only the goal field of its own type; "getPowerUp" falls to
				// the default branch.
				case "killEnemy": challenge.killEnemyTotal = 10; break; case "jump": challenge.jumpOneTime = 3; break; default: challenge.getPowerUpTotal = 2; break; }
			Placeholder.Fill(challenge);
			manager.allChallenges.Add(challenge);
		}
		Placeholder.Fill(manager);
	}

	static Camera SceneCamera()
	{
		Camera cam = Placeholder.Make<Camera>("Main Camera");
		// The MainCamera tag is what Camera.main looks up, as the headquarters session does.
		cam.gameObject.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 10, -60);
		return cam;
	}

	// ---- "InGame": the main menu and the run ----

	static void InGame()
	{
		// No parent here, so the holder belongs to the InGame scene instead of being kept with the
		// managers.
		Transform prefabs = PrefabHolder();
		theme = Theme(prefabs);
		SceneCamera().gameObject.AddComponent<TG_CameraFollowTarget>();
		TG_StaticVars vars = Placeholder.Make<TG_StaticVars>("StaticVars");
		Run(vars, prefabs);
		Screens(vars);
		// ServiceScreens reads vars.mainMenuBar.fbButtonObject, so that field must be set by the
		// time it runs.
		ServiceScreens(vars);
		Placeholder.Make<TG_PlayerManager>("PlayerManager");
		// Runs after the run and every screen have set their fields on vars.
		Placeholder.Fill(vars, "player", "enemyTutorial", "obsTutorial", "coinTutorial");
		Placeholder.Make<TG_Initializer>("Initializer");
		// Activation comes last, after every object of the scene exists.
		Placeholder.Activate();
	}
}
