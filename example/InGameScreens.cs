// The host's part of the "InGame" scene: the menus and screens around the run, as the scene file holds
// them, with blank placeholders for art. Screens not named here are made blank by Placeholder.Fill.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using I2.Loc;

public static partial class Scenes
{
	// The lucky spin's strip: one prefab per reward, named as TG_LuckySpin.GetReward expects.
	public static readonly string[] SpinBonuses = { "ExtraLife", "Shield", "RandomPowerUp", "BoostStart250m",
		"BoostStart500m", "CoinsDouble", "CoinsTriple", "Start2Heroes", "Start3Heroes", "BadLuck" };

	static void Screens(TG_StaticVars vars)
	{
		Transform canvas = Placeholder.Make<RectTransform>("Canvas", null, true);
		Transform prefabs = PrefabHolder();

		// Languages: one flag button a language, the I2 names in the same order.
		TG_LanguageScreen language = UIScreen<TG_LanguageScreen>("languageScreen", canvas);
		language.languageIDs = Languages;
		language.languages = new GameObject[Languages.Length];
		for (int i = 0; i < Languages.Length; i++)
		{
			GameObject flag = new GameObject("flag " + Languages[i]);
			flag.AddComponent<RectTransform>();
			flag.transform.SetParent(language.transform, false);
			flag.AddComponent<Image>().sprite = Art("flag " + Languages[i]);
			flag.AddComponent<Button>();
			language.languages[i] = flag;
		}
		Placeholder.Fill(language);

		// The main menu: every element has a "show" and a "hide" tween; the title's end the show and the hide.
		TG_MainMenuBar bar = Placeholder.Make<TG_MainMenuBar>("mainMenuBar", canvas, true);
		bar.languageScreen = language;
		Placeholder.Fill(bar);
		foreach (GameObject element in new[] { bar.title, bar.title2, bar.headquarterButton, bar.headquarterNotif, bar.settingButton,
			bar.touchToStartText, bar.moreGamesButton, bar.flagButton, bar.fbButtonObject, bar.playButtonObject,
			bar.leaderboardButtonObject, bar.hiderButton, bar.heroButton })
		{
			Anim(element, "show", element == bar.title ? bar.MakeShowComplete : (UnityAction)null);
			Anim(element, "hide", element == bar.title ? bar.MakeHideComplete : (UnityAction)null);
		}
		Set(bar, "localizeTitle", true);
		foreach (var title in new[] { ("englishTitle", "English"), ("indonesianTitle", "Indonesian"),
			("japaneseTitle", "Japanese"), ("frenchTitle", "French (France)") })
			Set(bar, title.Item1, new TG_MainMenuBar.TitleSprites { titleSprite = Art("title " + title.Item2), title2Sprite = Art("subtitle " + title.Item2) });

		TG_SettingsScreen settings = UIScreen<TG_SettingsScreen>("settingScreen", canvas);
		settings.languageScreen = language;
		Placeholder.Fill(settings);
		settings.title.gameObject.AddComponent<Localize>().Term = "settings";

		TG_CreditScreen credits = UIScreen<TG_CreditScreen>("creditScreen", canvas);
		Placeholder.Fill(credits);

		// Lucky spin (after a death, when the wallet covers the price).
		TG_LuckySpin spin = UIScreen<TG_LuckySpin>("luckySpinScreen", canvas);
		spin.coinPrice = 100;
		spin.indexOfStart3Heroes = 8;
		var bonuses = new GameObject[SpinBonuses.Length];
		for (int i = 0; i < bonuses.Length; i++)
		{
			RectTransform bonus = Placeholder.Prefab<RectTransform>(SpinBonuses[i], prefabs);
			bonus.sizeDelta = new Vector2(200, 200);
			bonus.gameObject.AddComponent<Image>();
			bonuses[i] = bonus.gameObject;
		}
		Set(spin, "bonuses", bonuses);
		Set(spin, "rewardGO", Children(spin.transform, "reward", bonuses.Length));
		Set(spin, "spinSpeed", 2000f);
		Set(spin, "spinTime", 1f);
		Set(spin, "fadeSpeed", 5f);
		Placeholder.Fill(spin);
		FadeTweens(spin.gameObject);

		// Challenges: three slots, each a current item and the next one sliding in after a completion.
		TG_ChallengesScreen challenges = UIScreen<TG_ChallengesScreen>("challengesScreen", canvas);
		challenges.challengeObjectsCurrent = new List<GameObject>();
		challenges.challengeObjectsNext = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			int index = i;
			TG_ChallengeItem current = Placeholder.Make<TG_ChallengeItem>("challenge " + i, challenges.transform, true);
			TG_ChallengeItem next = Placeholder.Make<TG_ChallengeItem>("challenge next " + i, challenges.transform, true);
			current.index = next.index = i;
			Placeholder.Fill(current);
			Placeholder.Fill(next, "skipButton");
			Anim(current.whiteImage.gameObject, "start");
			Anim(next.whiteImage.gameObject, "start");
			Anim(current.gameObject, "headOut", () => challenges.PositionBack1(index));
			Anim(next.gameObject, "headIn", () => challenges.PositionBack2(index));
			challenges.challengeObjectsCurrent.Add(current.gameObject);
			challenges.challengeObjectsNext.Add(next.gameObject);
		}
		Placeholder.Fill(challenges);
		foreach (Button b in new[] { challenges.nextButton, challenges.achievementButton, challenges.leaderboardButton })
		{
			Anim(b.gameObject, "fadeIn");
			Anim(b.gameObject, "fadeOut");
		}
		FadeTweens(challenges.gameObject, () => challenges.CheckChallengeCurrent(0));

		// Results: counts up once faded in; the hero card goes where the placeholder's child is.
		TG_ResultScreen result = UIScreen<TG_ResultScreen>("resultScreen", canvas);
		result.phrases = new List<Text>();
		foreach (string term in new[] { "phrase1", "phrase2" })
		{
			Text phrase = Placeholder.Make<Text>(term, result.transform, true);
			phrase.gameObject.AddComponent<Localize>().Term = term;
			phrase.gameObject.SetActive(false);
			result.phrases.Add(phrase);
		}
		Placeholder.Fill(result);
		Placeholder.Make<RectTransform>("hero", result.heroPlaceHolder.transform, true);
		FadeTweens(result.gameObject, result.StartAnimating);

		TG_GatchaScreen gatcha = UIScreen<TG_GatchaScreen>("gatchaScreen", canvas);
		gatcha.price = 300;
		gatcha.priceSpecial = 5;
		gatcha.diamondTextChanger = Placeholder.Make<Text>("diamondPrice", gatcha.transform, true).gameObject.AddComponent<TG_ChangeColorInstant>();
		gatcha.diamondIconChanger = Placeholder.Make<Image>("diamondIcon", gatcha.transform, true).gameObject.AddComponent<TG_ChangeColorInstant>();
		Placeholder.Fill(gatcha, "heroSelectionScreen");
		gatcha.heroDesc.gameObject.AddComponent<Localize>();

		TG_AdScreen ad = UIScreen<TG_AdScreen>("adScreen", canvas);
		ad.bonusCoins = new List<int> { 50, 100, 150 };
		Placeholder.Fill(ad);
		TG_AdScreen share = UIScreen<TG_AdScreen>("shareBonusScreen", canvas);
		share.bonusCoins = new List<int> { 200 };
		Placeholder.Fill(share);

		TG_GiftScreen gift = UIScreen<TG_GiftScreen>("giftScreen", canvas);
		gift.giftCoins = new List<int> { 100, 200, 300 };
		Placeholder.Fill(gift);

		TG_PrincessScreen princess = UIScreen<TG_PrincessScreen>("princessScreen", canvas);
		Placeholder.Fill(princess);
		TG_RateUsScreen rate = UIScreen<TG_RateUsScreen>("rateUsScreen", canvas);
		Placeholder.Fill(rate);
		TG_DailyRewardScreen daily = UIScreen<TG_DailyRewardScreen>("dailyRewardScreen", canvas);
		daily.rewardCoin = 100;
		Placeholder.Fill(daily);
		TG_SuperHeroNews news = UIScreen<TG_SuperHeroNews>("newsScreen", canvas);
		Set(news, "fadeDuration", 0.2f);
		Placeholder.Fill(news);

		// The hostage gallery: the screen fades, its content lists a card per hostage.
		TG_HostageSelectionScreen hostages = UIScreen<TG_HostageSelectionScreen>("hostageSelectionScreen", canvas);
		TG_ContentScrollHostage gallery = Placeholder.Make<TG_ContentScrollHostage>("content", hostages.transform, true);
		// The content holds only the cards; its texts and buttons sit beside it.
		gallery.heroNameText = Placeholder.Make<Text>("heroName", hostages.transform, true);
		gallery.heroDescText = Placeholder.Make<Text>("heroDesc", hostages.transform, true);
		gallery.heroDescText.gameObject.AddComponent<Localize>();
		gallery.pageNumberText = Placeholder.Make<Text>("pageNumber", hostages.transform, true);
		gallery.rescuedText = Placeholder.Make<Text>("rescued", hostages.transform, true);
		gallery.backButton = Placeholder.Make<Button>("back", hostages.transform, true);
		gallery.scrollRect = Placeholder.Make<ScrollRect>("scroll", hostages.transform, true);
		Placeholder.Fill(gallery);
		Placeholder.Fill(hostages);
		FadeTweens(hostages.gameObject);

		vars.mainMenuBar = bar; vars.languageScreen = language; vars.settingScreen = settings; vars.creditScreen = credits;
		vars.luckySpinScreen = spin; vars.challengesScreen = challenges; vars.resultScreen = result; vars.gatchaScreen = gatcha;
		vars.adScreen = ad; vars.shareBonusScreen = share; vars.giftScreen = gift; vars.princessScreen = princess;
		vars.rateUsScreen = rate; vars.dailyRewardScreen = daily; vars.newsScreen = news; vars.hostageSelectionScreen = hostages;
	}

	// A screen under the canvas, inactive as the scene file keeps it until the game opens it.
	static T UIScreen<T>(string name, Transform canvas) where T : Component
	{
		T screen = Placeholder.Make<T>(name, canvas, true);
		screen.gameObject.SetActive(false);
		return screen;
	}

	// A DOTweenAnimation as the scene configures it: played by id from code, in unscaled time.
	static DOTweenAnimation Anim(GameObject go, string id, UnityAction onComplete = null)
	{
		DOTweenAnimation a = go.AddComponent<DOTweenAnimation>();
		a.id = id;
		a.endValueV3 = Vector3.one;
		a.duration = 0.3f;
		a.isIndependentUpdate = true;
		a.autoPlay = false;
		if (onComplete != null) a.onComplete.AddListener(onComplete);
		return a;
	}

	// The "fadeIn"/"fadeOut" pair that a screen's TG_UIAnimations plays; the fade-in's end starts the screen's work.
	static void FadeTweens(GameObject screen, UnityAction fadedIn = null)
	{
		TG_UIAnimations animations = screen.GetComponent<TG_UIAnimations>() ?? screen.AddComponent<TG_UIAnimations>();
		animations.tweens = new List<DOTweenAnimation> { Anim(screen, "fadeIn", fadedIn) };
		Anim(screen, "fadeOut");
		animations.tweens2 = new List<DOTweenAnimation>();
	}

	static GameObject[] Children(Transform parent, string name, int count)
	{
		var list = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			list[i] = new GameObject(name + " " + i);
			list[i].AddComponent<RectTransform>();
			list[i].transform.SetParent(parent, false);
			list[i].SetActive(false);
		}
		return list;
	}

	static Sprite Art(string name)
	{
		Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	// A serialized private field, as the inspector sets it.
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	// The screens' own localized texts.
	static void ScreenTerms()
	{
		var terms = LocalizationManager.Terms;
		string[][] rows = {
			new[] { "settings", "Settings", "Pengaturan", "設定", "Paramètres" },
			new[] { "phrase1", "Well done!", "Bagus!", "よくできた!", "Bien joué !" },
			new[] { "phrase2", "Great run!", "Lari hebat!", "すごい!", "Belle course !" } };
		for (int l = 0; l < Languages.Length; l++)
		{
			if (!terms.ContainsKey(Languages[l])) terms[Languages[l]] = new Dictionary<string, string>();
			foreach (string[] row in rows) terms[Languages[l]][row[0]] = row[l + 1];
		}
	}
}
