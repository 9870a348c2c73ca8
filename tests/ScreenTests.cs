// The screens around the run (jobs 11-17, 25, 28, 33) and the rules they carry, played through the
// example's "InGame" scene as a player would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
	static TG_StaticVars Vars { get { return TG_StaticVars.instance; } }
	static TG_Statistic Stat { get { return TG_Statistic.instance; } }
	static TG_GameData Data { get { return TG_DataFunction.instance.gameData; } }

	static TG_ResultScreen.BonusButtons Bonus { get { return ScreenPlay.Field<TG_ResultScreen.BonusButtons>(Vars.resultScreen, "bonusButton"); } }

	// A first start of the game: a new player, on this phone and on the game's server.
	static void Fresh()
	{
		GameServer.Clear();
		Game.Start();
	}

	// A first start of the game, the news panel and the daily reward it leads to closed.
	static void Menu()
	{
		Fresh();
		ScreenPlay.Click(ScreenPlay.Field<Button>(Vars.newsScreen, "closeButton"));
		Host.Seconds(1f);
		ScreenPlay.Click(Vars.dailyRewardScreen.closeButton);
	}

	// The run to its end, past the lucky spin, the challenges' counting and on to the results.
	static void ToResults()
	{
		ScreenPlay.ToResults();
		Assert.True(Vars.resultScreen.gameObject.activeSelf);
	}

	[Fact]
	public void Job11_Settings_SoundTutorialCreditsLogInOutPauseResumeRetry()
	{
		Menu();
		TG_SettingsScreen settings = Vars.settingScreen;
		Assert.True(ScreenPlay.Click(Vars.mainMenuBar.settingButton.GetComponent<Button>()));
		Assert.True(settings.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(ScreenPlay.Click(settings.soundOn));
		Assert.False(TG_SoundManager.instance.isSoundOn);
		Assert.True(ScreenPlay.Click(settings.soundOff));
		Assert.True(TG_SoundManager.instance.isSoundOn);
		bool tutorial = TG_GameManager.instance.tutorialOn;
		Assert.True(ScreenPlay.Click(tutorial ? settings.tutorialOn : settings.tutorialOff));
		Assert.Equal(!tutorial, TG_GameManager.instance.tutorialOn);
		Assert.Equal(tutorial, settings.tutorialOff.gameObject.activeSelf);
		Assert.True(TG_MobileManager.instance.connected);
		Assert.True(ScreenPlay.Click(settings.logoutButton));
		Host.Frames(2);
		Assert.False(TG_MobileManager.instance.connected);
		Assert.True(settings.loginButton.gameObject.activeSelf);
		Assert.True(ScreenPlay.Click(settings.loginButton));
		Host.Seconds(1f);
		Assert.True(TG_MobileManager.instance.connected);
		Assert.True(ScreenPlay.Click(settings.back));
		Assert.False(settings.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// In the run: the pause key opens the in-game settings; resume goes on, retry starts a new run.
		Host.Tap(new Vector2(Screen.width / 2, Screen.height / 2));
		Host.Seconds(1f);
		Assert.True(Vars.gameStarted);
		Host.PressKey(KeyCode.Home);
		Host.Frames(2);
		Assert.True(settings.gameObject.activeSelf && settings.resumeButton.gameObject.activeSelf && !settings.back.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(ScreenPlay.Click(settings.resumeButton));
		Assert.Equal(1f, Time.timeScale);
		Host.PressKey(KeyCode.Home);
		Host.Frames(2);
		TG_StaticVars old = Vars;
		Assert.True(ScreenPlay.Click(settings.retryButton));
		Host.Seconds(1.5f);
		Assert.True(old == null && Vars != null && !Vars.gameStarted);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job12_Results_DeathCountsDistanceKeepsBestAndSubmitsScore()
	{
		Menu();
		Stat.coinWallet = 0;
		ScreenPlay.EndRun();
		// Without the spin's price the run goes straight to the challenges, which submit the score.
		Assert.False(Vars.luckySpinScreen.gameObject.activeSelf);
		Assert.True(Vars.challengesScreen.gameObject.activeSelf);
		int distance = Mathf.FloorToInt(Stat.distanceCurrent);
		Assert.True(distance > 0);
		Assert.Equal(distance, ScreenPlay.SubmittedScore());
		Host.Seconds(6f);
		Assert.True(ScreenPlay.Click(Vars.challengesScreen.nextButton));
		Host.Seconds(5f);
		TG_ResultScreen result = Vars.resultScreen;
		Assert.True(result.gameObject.activeSelf);
		Assert.False(Vars.challengesScreen.gameObject.activeSelf);
		Assert.Equal(distance + " m", result.distanceText.text);
		Assert.True(result.newBest.enabled);
		Assert.Equal(Stat.distanceCurrent, Stat.distanceBest);

		// Play again saves; the best distance is kept by a second start of the game.
		float best = Stat.distanceBest;
		Assert.True(ScreenPlay.Click(result.playButton));
		Host.Seconds(1.5f);
		Assert.False(Vars.resultScreen.gameObject.activeSelf);
		Game.Start(again: true);
		Assert.Equal(best, Stat.distanceBest);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job13_Challenges_RunProgressPaysBonusBringsNextAndSkipsOncePerDay()
	{
		Menu();
		Stat.coinWallet = 1000;
		TG_Challenge[] slots = (TG_Challenge[])TG_ChallengeManager.instance.currentChallenges.Clone();
		TG_Challenge first = slots[0];
		ScreenPlay.EndRun();
		// The run counted as one of over 1800 m, which the bar's count-up reaches only on its last step.
		Stat.distanceCurrent += 1800;
		Assert.True(ScreenPlay.Click(ScreenPlay.Field<Button>(Vars.luckySpinScreen, "skipButton")));
		Assert.True(Stat.distanceCurrent >= first.distanceOneTime);
		int wallet = Stat.coinWallet;
		// On a slow phone (14 frames a second).
		Host.Seconds(7f, 0.07f);
		// Slot 0 (a distance in one run, reached) is completed and pays its bonus, as any other slot the run
		// completed; the next challenge takes the slot.
		Assert.True(first.completed);
		Assert.Equal(wallet + slots.Where(c => c.completed).Sum(c => c.bonusCoin), Stat.coinWallet);
		Assert.NotSame(first, TG_ChallengeManager.instance.currentChallenges[0]);
		Assert.Equal("0/3", Vars.challengesScreen.challengeObjectsCurrent[0].GetComponent<TG_ChallengeItem>().currentProgress.text);
		Assert.False(TG_ChallengeManager.instance.currentChallenges[1].completed);

		// The daily skip replaces a slot's challenge, then waits a day.
		TG_Challenge skipped = TG_ChallengeManager.instance.currentChallenges[1];
		TG_ChallengeItem slot1 = Vars.challengesScreen.challengeObjectsCurrent[1].GetComponent<TG_ChallengeItem>();
		Assert.True(ScreenPlay.Click(slot1.skipButton));
		Host.Seconds(1f);
		Assert.True(skipped.completed);
		Assert.NotSame(skipped, TG_ChallengeManager.instance.currentChallenges[1]);
		Assert.True(Data.skipTime > 86390);
		Assert.False(ScreenPlay.Click(Vars.challengesScreen.challengeObjectsCurrent[2].GetComponent<TG_ChallengeItem>().skipButton));

		// A list of two types fills two slots and leaves the third empty, after one search from the start.
		TG_ChallengeManager two = Placeholder.Make<TG_ChallengeManager>("ChallengeManager");
		two.allChallenges = TG_ChallengeManager.instance.allChallenges.GetRange(0, 2);
		Placeholder.Activate();
		Host.Frame();
		Assert.Equal(new[] { two.allChallenges[0], two.allChallenges[1], null }, two.currentChallenges);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job14_LuckyDraw_CoinsBuyAHeroThatStaysUnlocked()
	{
		Menu();
		Stat.coinWallet = 0;
		ToResults();
		Stat.coinWallet = 1000;
		Host.Frame();
		Assert.True(ScreenPlay.Click(Bonus.gatchaButton));
		TG_GatchaScreen gatcha = Vars.gatchaScreen;
		Assert.True(gatcha.gameObject.activeSelf);
		int gems = Stat.gem;
		Assert.True(ScreenPlay.Click(gatcha.more));
		Host.Seconds(3f);
		Assert.Equal(1000 - gatcha.price, Stat.coinWallet);
		TG_Costume drawn = TG_CostumeManager.instance.allCostumes.First(c => c.name == gatcha.heroName.text);
		Assert.False(drawn.isLocked);
		Assert.Contains(drawn, TG_CostumeManager.instance.unlockedCostumes);
		// A hero already owned gives a gem back.
		Assert.Equal(drawn.id == "hero1" ? gems + 1 : gems, Stat.gem);
		Assert.True(gatcha.play.gameObject.activeSelf);

		Game.Start(again: true);
		Assert.False(TG_CostumeManager.instance.allCostumes.First(c => c.id == drawn.id).isLocked);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job15_LuckySpin_PaysThePriceAndEquipsTheItemWon()
	{
		Menu();
		Stat.coinWallet = 1000;
		ScreenPlay.EndRun();
		TG_LuckySpin spin = Vars.luckySpinScreen;
		Assert.True(spin.gameObject.activeSelf);
		// Start 3 Heroes is out of the strip while fewer than three heroes are unlocked: two of each other item.
		var pool = ScreenPlay.Field<List<GameObject>>(spin, "pooledBonuses");
		Assert.Equal(2 * (Scenes.SpinBonuses.Length - 1), pool.Count);
		Assert.DoesNotContain(pool, b => b.name == "Start3Heroes");
		int wallet = Stat.coinWallet;
		Assert.True(ScreenPlay.Click(ScreenPlay.Field<Button>(spin, "spinButton")));
		Assert.Equal(wallet - spin.coinPrice, Stat.coinWallet);
		Host.Seconds(5f);
		string won = ScreenPlay.SpinReward();
		string[] items = { "Extra Life", "Shield", "Random Powerup", "Boost 250m", "Boost 500m", "Double Coins", "Triple Coin",
			"Start 2 Heroes", "Start 3 Heroes" };
		int index = Array.IndexOf(Scenes.SpinBonuses, won);
		Assert.True(index >= 0);
		for (int i = 0; i < items.Length; i++)
			Assert.Equal(i == index, TG_HqManager.instance.itemShopManager.CheckEquipStatus(items[i]));
		Assert.True(ScreenPlay.Click(ScreenPlay.Field<Button>(spin, "skipButton")));
		Host.Frames(2);
		Assert.True(Vars.challengesScreen.gameObject.activeSelf);

		// Shown again, it offers a new spin on the wheel, without the last reward.
		spin.FadeIn();
		Host.Frame();
		Assert.Equal("nothing", ScreenPlay.SpinReward());
		wallet = Stat.coinWallet;
		Assert.True(ScreenPlay.Click(ScreenPlay.Field<Button>(spin, "spinButton")));
		Assert.True(ScreenPlay.Field<GameObject>(spin, "wheelObject").activeSelf);
		Assert.Equal(wallet - spin.coinPrice, Stat.coinWallet);

		// With three heroes unlocked it is in.
		Game.Start(again: true);
		TG_CostumeManager.instance.allCostumes[3].isLocked = TG_CostumeManager.instance.allCostumes[4].isLocked = false;
		Stat.coinWallet = Vars.luckySpinScreen.coinPrice;
		Vars.luckySpinScreen.FadeIn();
		Assert.Contains(ScreenPlay.Field<List<GameObject>>(Vars.luckySpinScreen, "pooledBonuses"), b => b.name == "Start3Heroes");
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job15_LuckySpin_StartTwoHeroesWonWithOneHeroUnlockedStartsTheNextRunWithTwo()
	{
		Menu();
		// The spin's Start2Heroes reward, as GetReward equips it, for a player with one hero.
		TG_HqManager.instance.itemShopManager.EquipItem("Start 2 Heroes", true);
		Game.Start(again: true);
		Assert.Equal(2, TG_PlayerManager.instance.allPlayers.Count);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job16_AdBonusAndShareBonus_PayCoins()
	{
		Menu();
		Stat.coinWallet = 0;
		ToResults();
		int wallet = Stat.coinWallet, total = Stat.coinTotal;
		Assert.True(ScreenPlay.Click(Bonus.adsButton));
		Host.Seconds(1f);
		Assert.True(Vars.adScreen.gameObject.activeSelf);
		int bonus = int.Parse(Vars.adScreen.bonusCoinText.text);
		Assert.Contains(bonus, Vars.adScreen.bonusCoins);
		Assert.Equal(wallet + bonus, Stat.coinWallet);
		Assert.Equal(total + bonus, Stat.coinTotal);
		Assert.True(ScreenPlay.Click(Vars.adScreen.next));
		// The next rewarded ad waits.
		Assert.False(Bonus.adsButton.interactable);

		wallet = Stat.coinWallet;
		Assert.True(ScreenPlay.Click(Bonus.shareButton));
		Host.Seconds(2f);
		Assert.True(Vars.shareBonusScreen.gameObject.activeSelf);
		Assert.Equal(wallet + 200, Stat.coinWallet);
		Host.Frame();
		Assert.False(Bonus.shareButton.interactable);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job17_NewsDailyRewardAndGift()
	{
		Fresh();
		// The news first; closing it offers the day's reward, claimed once.
		Assert.True(Vars.newsScreen.gameObject.activeSelf);
		Assert.False(Vars.dailyRewardScreen.gameObject.activeSelf);
		Assert.True(ScreenPlay.Click(ScreenPlay.Field<Button>(Vars.newsScreen, "closeButton")));
		Host.Seconds(1f);
		Assert.False(Vars.newsScreen.gameObject.activeSelf);
		TG_DailyRewardScreen daily = Vars.dailyRewardScreen;
		int wallet = Stat.coinWallet;
		Assert.True(ScreenPlay.Click(daily.claimButton));
		Assert.Equal(wallet + daily.rewardCoin, Stat.coinWallet);
		Assert.True(Data.dailyRewardTime > 86390);
		Assert.True(ScreenPlay.Click(daily.closeButton));

		// The gift on the results, once an ad was watched and its timer has run out.
		Stat.coinWallet = 0;
		ToResults();
		Assert.True(ScreenPlay.Click(Bonus.adsButton));
		Host.Seconds(1f);
		Assert.True(ScreenPlay.Click(Vars.adScreen.next));
		Assert.True(Bonus.giftButton.gameObject.activeSelf && Bonus.giftButton.interactable);
		wallet = Stat.coinWallet;
		Assert.True(ScreenPlay.Click(Bonus.giftButton));
		Assert.True(Vars.giftScreen.gameObject.activeSelf);
		Assert.Contains(Stat.coinWallet - wallet, Vars.giftScreen.giftCoins);
		Assert.Equal(Vars.giftScreen.giftDelay, Data.giftTime, 0);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job25_Language_DefaultFromSystemManualChoiceTermsAndTitle()
	{
		Action japanese = null;
		japanese = () => { Application.systemLanguage = SystemLanguage.Japanese; Host.Resetting -= japanese; };
		Host.Resetting += japanese;
		Fresh();
		Host.Seconds(2f);
		TG_MainMenuBar bar = Vars.mainMenuBar;
		Assert.Equal("Japanese", TG_LanguageManager.instance.languageID);
		Assert.Equal("title Japanese", bar.title.GetComponent<Image>().sprite.name);
		Assert.Equal("flag Japanese", bar.flagImage.sprite.name);

		// The flag opens the list (pausing); a choice switches the terms and the title and gives the time back.
		Assert.True(ScreenPlay.Click(bar.flagButton.GetComponent<Button>()));
		Assert.True(Vars.languageScreen.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(ScreenPlay.Click(Vars.languageScreen.languages[1].GetComponent<Button>()));
		Assert.False(Vars.languageScreen.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Indonesian", TG_LanguageManager.instance.languageID);
		Assert.Equal("Indonesian", I2.Loc.LocalizationManager.CurrentLanguage);
		Assert.Equal("title Indonesian", bar.title.GetComponent<Image>().sprite.name);
		Assert.Equal("flag Indonesian", bar.flagImage.sprite.name);
		Vars.settingScreen.Show();
		Assert.Equal("Pengaturan", Vars.settingScreen.title.text);

		// The choice outlasts the system's language on the next start.
		Game.Start(again: true);
		Host.Seconds(2f);
		Assert.Equal("Indonesian", TG_LanguageManager.instance.languageID);
		Assert.Equal("title Indonesian", Vars.mainMenuBar.title.GetComponent<Image>().sprite.name);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job28_SpecialEvent_ActiveOnlyInsideItsDates()
	{
		Fresh();
		DateTime now = DateTime.Now;
		bool inside = (now.Month == 12 && now.Day >= 20) || (now.Month == 1 && now.Day <= 5);
		Assert.Equal(inside, TG_SpecialEventManager.instance.GetEventByName("Christmas").isEventActice);

		// A window in this month that ended, or one that starts or ends in it on another day, clears the
		// flag that the scene holds; one of today sets it.
		int m = now.Month, d = now.Day;
		Assert.False(EventActive(m, d > 1 ? 1 : 2, m, d > 1 ? d - 1 : 28));
		Assert.False(d > 1 ? EventActive(m == 1 ? 12 : m - 1, 20, m, d - 1) : EventActive(m, 2, m == 12 ? 1 : m + 1, 5));
		Assert.True(EventActive(m, d, m, d));
	}

	// The special event manager as a scene holds it, with one window flagged active, woken today: its flag.
	static bool EventActive(int startMonth, int startDay, int endMonth, int endDay)
	{
		TG_SpecialEventManager events = Placeholder.Make<TG_SpecialEventManager>("SpecialEventManager");
		events.eventData = new[] { new TG_SpecialEventManager.EventData { eventName = "Christmas", repeatYearly = true, isEventActice = true,
			eventStartMonth = startMonth, eventStartDay = startDay, eventEndMonth = endMonth, eventEndDay = endDay } };
		Placeholder.Activate();
		return events.eventData[0].isEventActice;
	}

	[Fact]
	public void Job33_Credits_OpenFromSettingsAndClose()
	{
		Menu();
		Assert.True(ScreenPlay.Click(Vars.mainMenuBar.settingButton.GetComponent<Button>()));
		Assert.True(ScreenPlay.Click(Vars.settingScreen.creditButton));
		Assert.True(Vars.creditScreen.gameObject.activeSelf);
		Assert.True(ScreenPlay.Click(Vars.creditScreen.back));
		Assert.False(Vars.creditScreen.gameObject.activeSelf);
		Assert.True(Vars.settingScreen.gameObject.activeSelf);
		Assert.Empty(Debug.errors);
	}

	// ---- rules ----

	[Fact]
	public void Rule_LuckyDraw_RefusedWithoutEnoughCoinsOrGems()
	{
		Menu();
		Stat.coinWallet = 0;
		Stat.gem = 0;
		ToResults();
		int price = Vars.gatchaScreen.price;
		Stat.coinWallet = price - 1;
		Host.Frame();
		Assert.False(Bonus.gatchaButton.interactable);
		Assert.Equal("1", Bonus.gatchaRemaining.text);
		// Opened anyway, neither draw can be made.
		Vars.gatchaScreen.Show();
		Host.Frame();
		Assert.False(ScreenPlay.Click(Vars.gatchaScreen.more));
		Assert.False(ScreenPlay.Click(Vars.gatchaScreen.moreSpecial));
		Assert.Equal(price - 1, Stat.coinWallet);
		Assert.True(ScreenPlay.Click(Vars.gatchaScreen.back));
		Stat.coinWallet = price;
		Host.Frame();
		Assert.True(Bonus.gatchaButton.interactable);
	}

	[Fact]
	public void Rule_DailyRewardAndGift_RefusedWhileTheirTimersRun()
	{
		Menu();
		TG_DailyRewardScreen daily = Vars.dailyRewardScreen;
		Assert.True(ScreenPlay.Click(Vars.mainMenuBar.settingButton.GetComponent<Button>()));
		Assert.True(ScreenPlay.Click(Vars.settingScreen.dailyRewardButton));
		Assert.True(ScreenPlay.Click(daily.claimButton));
		int wallet = Stat.coinWallet;
		// Waiting: no claim, the time left shows; the timer counts down in real time.
		Assert.False(ScreenPlay.Click(daily.claimButton));
		Assert.True(daily.timeText.gameObject.activeSelf);
		Host.Seconds(2f);
		Assert.StartsWith("23:59:5", daily.timeText.text);
		Assert.Equal(wallet, Stat.coinWallet);
		// The start of the game does not offer it while it waits.
		Game.Start(again: true);
		Assert.False(Vars.dailyRewardScreen.gameObject.activeSelf);

		// The gift gives nothing while giftTime runs, and once it is 0.
		Data.giftTime = 100;
		Vars.giftScreen.Show();
		Assert.False(Vars.giftScreen.gameObject.activeSelf);
		Assert.Equal(wallet, Stat.coinWallet);
		Data.giftTime = 0;
		Vars.giftScreen.Show();
		Assert.True(Vars.giftScreen.gameObject.activeSelf);
		Assert.True(Stat.coinWallet > wallet);
	}

	[Fact]
	public void Rule_RateUs_AfterTheSetNumberOfResultsAndNeverAfterRating()
	{
		Menu();
		TG_MobileManager mobile = TG_MobileManager.instance;
		Stat.coinWallet = 0;
		mobile.rateCounter = mobile.rateCounterUntilShowsUp - 2;
		ToResults();
		Assert.False(Vars.rateUsScreen.gameObject.activeSelf);
		Assert.Equal(mobile.rateCounterUntilShowsUp - 1, mobile.rateCounter);
		Vars.resultScreen.FadeIn();
		Host.Frame();
		Assert.True(Vars.rateUsScreen.gameObject.activeSelf);
		Assert.Equal(0, mobile.rateCounter);
		Assert.True(ScreenPlay.Click(Vars.rateUsScreen.rateButton));
		Assert.Equal(mobile.androidURL, Application.lastOpenedURL);
		Assert.True(mobile.rateDone);
		Assert.False(Vars.rateUsScreen.gameObject.activeSelf);
		mobile.rateCounter = mobile.rateCounterUntilShowsUp;
		Vars.resultScreen.FadeIn();
		Assert.False(Vars.rateUsScreen.gameObject.activeSelf);

		// Rated stays rated on the next start.
		Game.Start(again: true);
		Assert.True(TG_MobileManager.instance.rateDone);
	}

	[Fact]
	public void Rule_Results_DestinationReachedRescuesTheNextHostageAndShowsTheGallery()
	{
		Menu();
		Stat.coinWallet = 0;
		// Progress saved from earlier runs, one metre short of the destination.
		Stat.distanceLast = Stat.destinationCurrent - 1;
		float destination = Stat.destinationCurrent;
		ToResults();
		TG_Hostage mayor = TG_HostageManager.instance.allHostages[0];
		Assert.True(Vars.princessScreen.gameObject.activeSelf);
		Assert.Equal(0, Stat.distanceLast);
		Assert.True(Stat.destinationCurrent > destination);
		Assert.True(ScreenPlay.Click(Vars.princessScreen.closeButton));

		// The gallery opens on the rescued one.
		Assert.True(ScreenPlay.Click(Vars.resultScreen.hostageButton));
		Host.Seconds(1f);
		TG_ContentScrollHostage gallery = Vars.hostageSelectionScreen.GetComponentInChildren<TG_ContentScrollHostage>();
		Assert.Equal(3, gallery.transform.childCount);
		Assert.Equal("1/3", gallery.pageNumberText.text);
		Assert.Equal(mayor.name, gallery.heroNameText.text);
		Assert.True(ScreenPlay.Click(gallery.backButton));
		Assert.False(Vars.hostageSelectionScreen.gameObject.activeSelf);
		Assert.Empty(Debug.errors);
	}
}
