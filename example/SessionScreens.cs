// The screens around the run, played as a player would: settings, language, daily reward, news, credits,
// a run's end with the lucky spin, challenges and results, the draw, the gift, the ad bonus, rate-us and
// the hostage gallery. Each job prints what the game's own code computed.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Session
{
	public static void Screens()
	{
		Host.Quit();
		Scenes.Start();
		TG_StaticVars vars = TG_StaticVars.instance;
		TG_Statistic stat = TG_Statistic.instance;

		// 17: the news panel first; closing it offers the daily reward (claimed later, from the settings).
		bool news = vars.newsScreen.gameObject.activeSelf;
		ScreenPlay.Click(ScreenPlay.Field<Button>(vars.newsScreen, "closeButton"));
		Host.Seconds(1f);
		bool offered = vars.dailyRewardScreen.claimButton.gameObject.activeInHierarchy;
		ScreenPlay.Click(vars.dailyRewardScreen.closeButton);

		// 11 and 25: settings from the main menu; sound, tutorial, language, credits, log in and out.
		ScreenPlay.Click(vars.mainMenuBar.settingButton.GetComponent<Button>());
		TG_SettingsScreen settings = vars.settingScreen;
		bool paused = Time.timeScale == 0;
		ScreenPlay.Click(settings.soundOn);
		bool muted = !TG_SoundManager.instance.isSoundOn;
		ScreenPlay.Click(settings.soundOff);
		// The tutorial's switch: whichever of its two buttons is shown, pressed twice.
		bool tutorial = TG_GameManager.instance.tutorialOn;
		ScreenPlay.Click(tutorial ? settings.tutorialOn : settings.tutorialOff);
		bool switched = TG_GameManager.instance.tutorialOn;
		ScreenPlay.Click(switched ? settings.tutorialOn : settings.tutorialOff);
		ScreenPlay.Click(settings.languageButton);
		bool languages = vars.languageScreen.gameObject.activeSelf;
		ScreenPlay.Click(vars.languageScreen.languages[1].GetComponent<Button>());
		Host.Frames(2);
		Console.WriteLine("Job 25 Language: list shown " + languages + ", chosen " + TG_LanguageManager.instance.languageID
			+ ", title art '" + vars.mainMenuBar.title.GetComponent<Image>().sprite.name + "', settings title '" + settings.title.text + "'");
		ScreenPlay.Click(settings.creditButton);
		Console.WriteLine("Job 33 Credits: shown " + vars.creditScreen.gameObject.activeSelf);
		ScreenPlay.Click(vars.creditScreen.back);
		ScreenPlay.Click(settings.loginButton);
		Host.Seconds(1f);
		bool connected = TG_MobileManager.instance.connected;
		ScreenPlay.Click(settings.logoutButton);
		Host.Frames(2);
		bool loggedOut = !TG_MobileManager.instance.connected;
		ScreenPlay.Click(settings.loginButton);
		Host.Seconds(1f);
		ScreenPlay.Click(settings.dailyRewardButton);
		int before = stat.coinWallet;
		ScreenPlay.Click(vars.dailyRewardScreen.claimButton);
		bool again = ScreenPlay.Click(vars.dailyRewardScreen.claimButton);
		Host.Frames(2);
		Console.WriteLine("Job 17 Daily reward: news shown " + news + ", reward offered " + offered + ", claimed " + (stat.coinWallet - before)
			+ " coins, claimed again " + again + ", next in " + vars.dailyRewardScreen.timeText.text);
		ScreenPlay.Click(vars.dailyRewardScreen.closeButton);
		ScreenPlay.Click(settings.back);
		Console.WriteLine("Job 11 Settings: paused " + paused + ", muted " + muted + ", sound back " + TG_SoundManager.instance.isSoundOn
			+ ", tutorial " + tutorial + " -> " + switched + " -> " + TG_GameManager.instance.tutorialOn + ", logged in " + connected + ", out " + loggedOut + ", in again " + TG_MobileManager.instance.connected
			+ ", closed " + !settings.gameObject.activeSelf + " time " + Time.timeScale);

		// 12 to 15: a run to its end: the lucky spin (the wallet covers it), the challenges, the results.
		ScreenPlay.EndRun();
		TG_LuckySpin spin = vars.luckySpinScreen;
		Console.WriteLine("Job 12 Death: run ended at " + Mathf.FloorToInt(stat.distanceCurrent) + " m, lucky spin shown " + spin.gameObject.activeSelf + " (wallet " + stat.coinWallet + ")");
		int beforeSpin = stat.coinWallet;
		ScreenPlay.Click(ScreenPlay.Field<Button>(spin, "spinButton"));
		Host.Seconds(5f);
		Console.WriteLine("Job 15 Lucky spin: paid " + (beforeSpin - stat.coinWallet) + ", won " + ScreenPlay.SpinReward() + ", equipped " + ScreenPlay.Equipped());
		int beforeChallenges = stat.coinWallet;
		ScreenPlay.Click(ScreenPlay.Field<Button>(spin, "skipButton"));
		Host.Seconds(6f);
		TG_ChallengesScreen challenges = vars.challengesScreen;
		Console.WriteLine("Job 13 Challenges: " + ScreenPlay.Slots() + ", bonus +" + (stat.coinWallet - beforeChallenges));
		Console.WriteLine("Job 22 Game service: the challenges completed unlock their achievements [" + string.Join(", ", UM_GameServiceManager.UnlockedAchievements) + "]");
		ScreenPlay.Click(challenges.nextButton);
		Host.Seconds(5f);
		TG_ResultScreen result = vars.resultScreen;
		Console.WriteLine("Job 12 Results: shown " + result.gameObject.activeSelf + ", distance " + result.distanceText.text + ", best "
			+ stat.distanceBest + ", score on the leaderboard " + ScreenPlay.SubmittedScore());

		// 16: a rewarded ad pays the bonus coins; the share bonus.
		int wallet = stat.coinWallet;
		ScreenPlay.Click(ScreenPlay.Field<TG_ResultScreen.BonusButtons>(result, "bonusButton").adsButton);
		Host.Seconds(1f);
		Console.WriteLine("Job 16 Ad bonus: bonus screen " + vars.adScreen.gameObject.activeSelf + ", +" + vars.adScreen.bonusCoinText.text
			+ " coins, wallet " + wallet + " -> " + stat.coinWallet);
		ScreenPlay.Click(vars.adScreen.next);
		wallet = stat.coinWallet;
		ScreenPlay.Click(ScreenPlay.Field<TG_ResultScreen.BonusButtons>(result, "bonusButton").shareButton);
		Host.Seconds(2f);
		Console.WriteLine("Job 16 Share bonus: bonus screen " + vars.shareBonusScreen.gameObject.activeSelf + ", +" + (stat.coinWallet - wallet) + " coins");
		ScreenPlay.Click(vars.shareBonusScreen.next);

		// 17: the gift, once an ad was watched and its timer has run out.
		wallet = stat.coinWallet;
		Host.Frames(2);
		bool gift = ScreenPlay.Click(ScreenPlay.Field<TG_ResultScreen.BonusButtons>(result, "bonusButton").giftButton);
		Console.WriteLine("Job 17 Gift: pressed " + gift + ", +" + (stat.coinWallet - wallet) + " coins, next in " + TG_DataFunction.instance.gameData.giftTime + " s");
		ScreenPlay.Click(vars.giftScreen.closeButton);

		// 14: the lucky draw for coins, which the bonuses paid for.
		bool draw = ScreenPlay.Click(ScreenPlay.Field<TG_ResultScreen.BonusButtons>(result, "bonusButton").gatchaButton);
		wallet = stat.coinWallet;
		draw = draw && ScreenPlay.Click(vars.gatchaScreen.more);
		Host.Seconds(3f);
		Console.WriteLine("Job 14 Lucky draw: drawn " + draw + ", paid " + (wallet - stat.coinWallet) + " coins, drew " + vars.gatchaScreen.heroName.text
			+ ", unlocked heroes " + TG_CostumeManager.instance.unlockedCostumes.Count);
		ScreenPlay.Click(vars.gatchaScreen.back);

		// 19 (result screen part): the hostage gallery.
		ScreenPlay.Click(result.hostageButton);
		Host.Seconds(1.5f);
		Console.WriteLine("Job 19 Hostages: the results' hostage button shows the gallery " + vars.hostageSelectionScreen.gameObject.activeSelf + ", page "
			+ vars.hostageSelectionScreen.GetComponentInChildren<TG_ContentScrollHostage>().pageNumberText.text);
		ScreenPlay.Click(vars.hostageSelectionScreen.GetComponentInChildren<TG_ContentScrollHostage>().backButton);

		// 11 (in the run): pause, resume, retry; then 12 again: the destination reached rescues a hostage.
		ScreenPlay.Click(result.playButton);
		Host.Seconds(1.5f);
		vars = TG_StaticVars.instance;
		Host.Tap(new Vector2(Screen.width / 2, Screen.height / 2));
		Host.Seconds(1f);
		Host.PressKey(KeyCode.Home);
		Host.Frames(2);
		bool pause = vars.settingScreen.gameObject.activeSelf && Time.timeScale == 0;
		ScreenPlay.Click(vars.settingScreen.resumeButton);
		bool resumed = Time.timeScale == 1;
		// The player leaves the app and comes back: the run waits in the settings.
		Host.Pause(true);
		Host.Frames(2);
		Host.Pause(false);
		bool left = vars.settingScreen.gameObject.activeSelf && Time.timeScale == 0;
		ScreenPlay.Click(vars.settingScreen.retryButton);
		Host.Seconds(1.5f);
		Console.WriteLine("Job 11 Pause: settings shown " + pause + ", resumed " + resumed + ", paused while the app was left " + left + ", retry loads a new run " + (vars == null && TG_StaticVars.instance != null && !TG_StaticVars.instance.gameStarted));
		vars = TG_StaticVars.instance;
		float last = stat.distanceLast;
		ScreenPlay.EndRun();
		ScreenPlay.Click(ScreenPlay.Field<Button>(vars.luckySpinScreen, "skipButton"));
		Host.Seconds(6f);
		ScreenPlay.Click(vars.challengesScreen.nextButton);
		Host.Seconds(5f);
		TG_Hostage rescued = TG_HostageManager.instance.allHostages[0];
		Console.WriteLine("Job 12 Destination: " + Mathf.FloorToInt(last) + " m + " + Mathf.FloorToInt(stat.distanceCurrent) + " m, princess screen "
			+ vars.princessScreen.gameObject.activeSelf + ", rescued " + rescued.name + " " + !rescued.isLocked + ", next destination " + stat.destinationCurrent
			+ ", rate-us after " + TG_MobileManager.instance.rateCounter + " of " + TG_MobileManager.instance.rateCounterUntilShowsUp + " results");

		// 28: the special event window, checked against today's date.
		TG_SpecialEventManager.EventData xmas = TG_SpecialEventManager.instance.GetEventByName("Christmas");
		Console.WriteLine("Job 28 Special event: " + xmas.eventName + " active " + xmas.isEventActice + " on " + DateTime.Now.ToString("dd MMM"));

		// 14 and 20: from the results in InGame, the draw's bank button opens the headquarters' bank.
		ScreenPlay.Click(vars.princessScreen.closeButton);
		ScreenPlay.Click(ScreenPlay.Field<TG_ResultScreen.BonusButtons>(vars.resultScreen, "bonusButton").gatchaButton);
		ScreenPlay.Click(vars.gatchaScreen.iapButton);
		Host.Seconds(4f);
		Console.WriteLine("Job 14 Lucky draw: its bank button -> " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ", Bank panel shown "
			+ System.Linq.Enumerable.Any(Host.Live<RectTransform>(), t => t.name == "Bank" && t.gameObject.activeInHierarchy));
	}
}

// What a player does on these screens, and what the game shows there.
public static class ScreenPlay
{
	// A tap on a button that is shown and can be tapped, then a frame.
	public static bool Click(Button button)
	{
		if (button == null || !button.gameObject.activeInHierarchy || !button.interactable) return false;
		button.onClick.Invoke();
		Host.Frame();
		return true;
	}

	public static T Field<T>(object screen, string name)
	{
		return (T)screen.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic
			| System.Reflection.BindingFlags.Public).GetValue(screen);
	}

	// The tutorial switched off in the settings (when it is on), a tap to start, then the run: the player
	// jumps for a few seconds, then stops tapping until the party falls. What pauses the run (a new hero,
	// a power-up choice, an extra life) is answered with its button, a revive offer is declined, until the
	// lucky spin or the challenges come up.
	public static void EndRun()
	{
		TG_StaticVars vars = TG_StaticVars.instance;
		if (TG_GameManager.instance.tutorialOn) RunPlayer.TutorialOff();
		RunPlayer.Tap();
		var world = new RunPlayer.World();
		for (int i = 0; i < 120 && !Ended(); i++)
		{
			RunPlayer.Resume();
			if (vars.inGameMenuBar.reviveUI.activeSelf) Click(vars.inGameMenuBar.reviveNoButton);
			RunPlayer.Play(0.5f, world, () => Time.timeScale == 0 || Ended(), jump: i < 12);
		}
		Host.Seconds(1f);
	}

	// The run to its end, past the lucky spin (skipped), the challenges' counting and on to the results.
	public static void ToResults()
	{
		EndRun();
		Click(Field<Button>(TG_StaticVars.instance.luckySpinScreen, "skipButton"));
		Host.Seconds(6f);
		Click(TG_StaticVars.instance.challengesScreen.nextButton);
		Host.Seconds(5f);
	}

	static bool Ended()
	{
		TG_StaticVars vars = TG_StaticVars.instance;
		return vars.luckySpinScreen.gameObject.activeSelf || vars.challengesScreen.gameObject.activeSelf;
	}

	// The items the item shop has equipped for the next run.
	public static string Equipped()
	{
		return string.Join(", ", TG_HqManager.instance.itemShopManager.itemsData.FindAll(d => d.isEquipped).ConvertAll(d => d.name));
	}

	public static string SpinReward()
	{
		var rewards = Field<GameObject[]>(TG_StaticVars.instance.luckySpinScreen, "rewardGO");
		for (int i = 0; i < rewards.Length; i++)
			if (rewards[i].activeSelf) return Scenes.SpinBonuses[i];
		return "nothing";
	}

	public static string Slots()
	{
		string s = "";
		for (int i = 0; i < 3; i++)
		{
			TG_Challenge c = TG_ChallengeManager.instance.currentChallenges[i];
			s += (i > 0 ? "; " : "") + c.id + " " + c.currentCounter + "/" + c.nextCounter + (c.completed ? " done" : "");
		}
		return s;
	}

	public static long SubmittedScore()
	{
		foreach (UM_Leaderboard board in UM_GameServiceManager.Leaderboards.Values)
			return board.GetCurrentPlayerScore(default(UM_TimeSpan), UM_CollectionType.GLOBAL).LongScore;
		return -1;
	}
}
