// The scenes between runs: hero selection, hostages, headquarters and in-app purchases, reached as the
// player reaches them (the main menu's buttons, or a load where only that scene matters).
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts a fresh game with Game.Start and reaches a screen either through the main
/// menu's buttons or by loading the scene. It then moves simulated time forward with Host.Seconds
/// or Host.Frames and asserts on the screen's texts and buttons and on shared singletons such as
/// TG_Statistic. Most tests save Debug.errors.Count once their screen is up and later call
/// NoErrorsSince with it. That way only errors logged after that point, and only by the listed
/// scripts, fail the test. Because the singletons are static, the assembly attribute in Game.cs
/// turns off parallel runs.
/// </summary>
public class MenuTests
{
	static TG_ContentScroll HeroScreen()
	{
		Session.FromMainMenu(TG_StaticVars.instance.mainMenuBar.heroButton);
		// The scene name is checked before TG_HeroSelectionScreen.instance is read, so a wrong
		// button fails here with a clear message.
		Assert.Equal("SelectHeroScene", SceneManager.GetActiveScene().name);
		return TG_HeroSelectionScreen.instance.contentScroll;
	}

	static Button HqButton(string name)
	{
		// Other canvases may hold a button with the same name, so only direct children of the
		// headquarters screen canvas count. First throws when none is live, so a missing button
		// fails the test at once.
		return Host.Live<Button>().First(b => b.name == name && b.transform.parent == TG_HqManager.instance.hqScreenCanvas.transform);
	}

	static void Open(string building)
	{
		Session.Press(HqButton("Nav " + building));
		// The two seconds let the panel finish opening before anything on it is read or pressed.
		// Close waits the same time for it to go away.
		Host.Seconds(2f);
	}

	static void Close()
	{
		// When a panel is open this closes it. With no panel open, as at the end of the first
		// headquarters test, the same button leaves for InGame.
		Session.Press(HqButton("backButton"));
		Host.Seconds(2f);
	}

	// A finger on the screen moves the row a little and lifts (the same card stays nearest): the row centres it again.
	static void NudgeAndLift(MonoBehaviour scroll, int card)
	{
		Host.Tap(new Vector2(300, 300));
		Session.Swipe(scroll, card);
		// ViewportToWorldPoint(0.5, 0.5) is the world point at the centre of the screen. The
		// card's x must match it to two decimal places, which shows the row snapped the card back
		// to the middle.
		Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f)).x, scroll.transform.GetChild(card).position.x, 2);
	}

	// Errors raised by these screens' scripts while the player was on them (other parts are not looked at).
	static readonly string[] scripts = { "TG_ContentScroll", "TG_HeroSelection", "TG_HostageSelection", "TG_Hq", "TG_InAppManager", "TG_Transition", "TG_CostumeManager", "TG_HostageManager" };

	static void NoErrorsSince(int count)
	{
		// Only the first line of each error is kept, which drops any stack trace. It must start
		// with one of the script names, and repeats are merged. Comparing against an empty array
		// makes xUnit list the offending messages when the test fails.
		Assert.Equal(new string[0], Debug.errors.Skip(count).Select(e => e.Split('\n')[0]).Where(e => scripts.Any(e.StartsWith)).Distinct().ToArray());
	}

	[Fact]
	public void Job18_HeroSelection_BrowsesRestoresAndChoosesARandomHero()
	{
		Game.Start();
		// hero3 counts as bought before the screen opens, so the restore below has something to
		// unlock. hero2 stays unbought.
		UM_InAppPurchaseManager.Client.MarkBoughtForTest("hero3");
		TG_ContentScroll scroll = HeroScreen();
		// Counted after the screen is up, so errors logged while the game starts are not charged
		// to this screen.
		int errors = Debug.errors.Count;
		Assert.Equal("hero1", scroll.heroNameText.text);
		// The counter reads unlocked heroes out of six: 1/6 with only hero1, 2/6 once hero3 is
		// restored, and 6/6 after unlockAll.
		Assert.Equal("1/6", scroll.pageNumberText.text);

		// Cards are not in hero order. As the tests use them, index 1 is the random card, 2 is
		// hero1 and 3 is hero2.
		Session.Swipe(scroll, 3);
		Assert.Equal("hero2", scroll.heroNameText.text);
		Assert.Equal("???", scroll.heroDescText.text);
		Assert.True(scroll.unlockButton.gameObject.activeSelf);
		Assert.False(scroll.playButton.gameObject.activeSelf);
		NudgeAndLift(scroll, 3);

		Session.Press(scroll.restoreButton);
		Host.Seconds(1f);
		// One second after the restore, hero3 is unlocked even though it was never bought through
		// the unlock button.
		Assert.False(TG_CostumeManager.instance.FindCostumeWithID("hero3").isLocked);
		// Signed in at start, the restore waits on the online load, which then closes the loading panel.
		Assert.True(TG_MobileManager.instance.connected);
		Assert.False(scroll.loadingPanelGO.activeSelf);
		Assert.Equal("2/6", scroll.pageNumberText.text);

		Session.Swipe(scroll, 1);
		Session.Press(scroll.playButton);
		Host.Seconds(0.1f);
		// Errors are checked 0.1 s after the press, before the further 1.5 s that bring up InGame.
		NoErrorsSince(errors);
		Host.Seconds(1.5f);
		Assert.Equal("InGame", SceneManager.GetActiveScene().name);
		Assert.True(TG_Statistic.instance.randomHero);
		// The random card chooses only among unlocked heroes, so here it gives hero1 or hero3 but
		// not the locked hero2.
		Assert.Contains(TG_CostumeManager.instance.selectedCostume.id, new[] { "hero1", "hero3" });
	}

	[Fact]
	public void Job18_HeroSelection_TheRandomCardWithOneHeroUnlockedStartsARunWithIt()
	{
		Game.Start();
		TG_ContentScroll scroll = HeroScreen();
		Assert.Equal("1/6", scroll.pageNumberText.text);
		Session.Swipe(scroll, 1);
		Session.Press(scroll.playButton);
		Host.Seconds(1.5f);
		Assert.Equal("InGame", SceneManager.GetActiveScene().name);
		Assert.Equal("hero1", TG_PlayerManager.instance.mainCharControl.costume.id);
		// Unlike NoErrorsSince, this checks every error logged since the start, from any script.
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job19_Hostages_RescuedInOrderWithBonusesAndShownInTheGallery()
	{
		Game.Start();
		// Showing the princess screen twice rescues the first two hostages in list order and
		// leaves the third locked. Together their bonuses bring the wallet to 300 coins and 3
		// gems.
		for (int i = 0; i < 2; i++) TG_StaticVars.instance.princessScreen.Show();
		Assert.Equal(new[] { false, false, true }, TG_HostageManager.instance.allHostages.Select(h => h.isLocked));
		Assert.Equal(300, TG_Statistic.instance.coinWallet);
		Assert.Equal(3, TG_Statistic.instance.gem);

		// Loaded directly instead of through a menu button. Outside a frame the stub loads at
		// once, so the error count below starts after the load.
		SceneManager.LoadScene("SelectHostageScene");
		int errors = Debug.errors.Count;
		Host.Seconds(1f);
		TG_ContentScrollHostage gallery = Session.Live<TG_ContentScrollHostage>();
		Assert.Equal("Doctor", gallery.heroNameText.text);
		// The gallery opens on Doctor, marked rescued. The counter reads rescued hostages out of
		// three.
		Assert.Equal("2/3", gallery.pageNumberText.text);
		Assert.True(gallery.rescuedText.gameObject.activeSelf);
		// Card 2 is Teacher, the one still locked: no description and no rescued label.
		Session.Swipe(gallery, 2);
		Assert.Equal("Teacher", gallery.heroNameText.text);
		Assert.Equal("???", gallery.heroDescText.text);
		Assert.False(gallery.rescuedText.gameObject.activeSelf);
		NudgeAndLift(gallery, 2);
		NoErrorsSince(errors);
		Session.Press(gallery.backButton);
		// No time is advanced after the press, so the back button must already have changed the
		// scene.
		Assert.Equal("InGame", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Job20_Headquarters_TrainsAHeroUpgradesAPowerupAndOpensTheBank()
	{
		Game.Start();
		// The wallets are set directly so each purchase below can be checked by the difference:
		// 500 coins for the training, 5 gems to finish it at once.
		TG_Statistic.instance.coinWallet = 3000;
		TG_Statistic.instance.gem = 30;
		Session.FromMainMenu(TG_StaticVars.instance.mainMenuBar.headquarterButton);
		Assert.Equal("HeadquarterScene", SceneManager.GetActiveScene().name);
		int errors = Debug.errors.Count;
		TG_HqManagerTraining training = TG_HqManager.instance.trainingManger;

		Open("Training Center");
		TG_HqTrainingItem row = Session.Live<TG_HqTraining>().trainingUI.Single();
		Assert.Equal("hero1", row.id);
		Assert.True(Session.Press(row.UpgradeButton));
		Assert.Equal(2500, TG_Statistic.instance.coinWallet);
		Host.Seconds(10f);
		// With 10 s of hero1's 60 s first level gone, the timer reads 00:50, and pressing again
		// now offers to pay gems.
		Assert.Equal("00:50", row.levelTimerText[0].text);
		Assert.True(row.instantPayPanel.activeSelf);
		Assert.True(Session.Press(row.UpgradeButton));
		Assert.Equal(25, TG_Statistic.instance.gem);
		Assert.Equal(1, training.GetHeroById("hero1").currentLevel);
		Assert.True(Session.Press(row.UpgradeButton));
		// 301 s is just past the 300 s that hero1's second level takes (see Rules_Training). When
		// it ends, the headquarters flags a new event.
		Host.Seconds(301f, 0.5f);
		Assert.Equal(2, training.GetHeroById("hero1").currentLevel);
		Assert.True(TG_HqManager.instance.isNewEvent);
		Close();

		Open("Powerup Center");
		TG_HqPowerup.PowerupUI motor = Session.Live<TG_HqPowerup>().powerupItems[0];
		Assert.Equal("SUPER MOTOR", motor.nameText.text);
		Assert.True(Session.Press(motor.upgradeButton));
		Assert.Equal("DURATION : 12s", motor.descText.text);
		Assert.Equal("1000", motor.valueText.text);
		// One upgrade raises Super Motor from its starting 10 s to 12 s, and the next level's
		// price shown is 1000.
		Assert.Equal(12f, TG_HqManager.instance.powerupManager.GetPowerupValue("Super Motor"));
		Close();

		// Escape while a panel fades in closes nothing; once it is open, Escape closes it.
		Session.Press(HqButton("Nav Item Shop"));
		Host.PressKey(KeyCode.Escape);
		Host.Seconds(2f);
		// The first Escape arrived while the shop was still opening, so the shop is still shown.
		Assert.True(Session.Live<RectTransform>("Item Shop").gameObject.activeInHierarchy);
		Host.PressKey(KeyCode.Escape);
		Host.Seconds(2f);
		Assert.Equal("HeadquarterScene", SceneManager.GetActiveScene().name);
		// The second Escape closes the shop but stays in the headquarters.
		Assert.DoesNotContain(Host.Live<RectTransform>(), t => t.name == "Item Shop" && t.gameObject.activeInHierarchy);

		// A building's panel opens only while it stands.
		Assert.True(HqButton("Nav Life Insurance").interactable);
		// Entry 5 of the buildings data is marked as not built. Within one frame the Life
		// Insurance button stops being interactable.
		TG_HqManager.instance.buildingManager.hqBuildingsData[5].isBuilt = false;
		Host.Frames(1);
		Assert.False(HqButton("Nav Life Insurance").interactable);

		Session.Press(HqButton("iapButton"));
		Host.Seconds(2f);
		Assert.Contains(Host.Live<RectTransform>(), t => t.name == "Bank" && t.gameObject.activeInHierarchy);
		Close();
		NoErrorsSince(errors);
		// No panel is open now, so this back press leaves the headquarters. The 1.5 s cover the
		// change to InGame.
		Session.Press(HqButton("backButton"));
		Host.Seconds(1.5f);
		Assert.Equal("InGame", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Job20_Headquarters_WhileOneHeroTrainsTheOthersWaitAlsoWhenThePanelOpensAnew()
	{
		Game.Start();
		UM_InAppPurchaseManager.Client.MarkBoughtForTest("hero5");
		TG_InAppManager.instance.RestoreTransactions();
		// Init runs after the restore so that the training rows include hero5, which is rows[1]
		// below.
		TG_HqManager.instance.trainingManger.Init();
		TG_Statistic.instance.coinWallet = 3000;
		TG_Statistic.instance.gem = 30;
		Session.FromMainMenu(TG_StaticVars.instance.mainMenuBar.headquarterButton);
		Open("Training Center");
		var rows = Session.Live<TG_HqTraining>().trainingUI;
		Assert.True(Session.Press(rows[0].UpgradeButton));
		Close();
		// hero1's training ends while the panel is closed: hero5 may train next.
		Host.Seconds(61f, 0.5f);
		Open("Training Center");
		Assert.True(Session.Press(rows[1].UpgradeButton));
		Close();
		// Back in the headquarters later, the panel's first opening while hero5 trains locks hero1.
		Session.Press(HqButton("backButton"));
		Host.Seconds(1.5f);
		Session.FromMainMenu(TG_StaticVars.instance.mainMenuBar.headquarterButton);
		Open("Training Center");
		// Rows are fetched again because the panel built on the new visit may hold new objects.
		rows = Session.Live<TG_HqTraining>().trainingUI;
		Assert.Equal("hero1", rows[0].id);
		// While hero5 trains, hero1's button is off on the panel's very first opening, not only
		// after a refresh.
		Assert.False(rows[0].UpgradeButton.interactable);
		Assert.True(rows[1].UpgradeButton.interactable);
	}

	[Fact]
	public void Job20_Headquarters_TheCameraFollowsTheFingerAndHoldsStillUnderAPanel()
	{
		Game.Start();
		Session.FromMainMenu(TG_StaticVars.instance.mainMenuBar.headquarterButton);
		Transform cam = Camera.main.transform;
		Vector3 start = cam.position;
		// A drag of +200 px in x and −50 px in y moves the camera to a larger x and a smaller y.
		Host.MoveFinger(new Vector2(300, 300), new Vector2(500, 250));
		Host.Frame();
		Assert.True(cam.position.x > start.x && cam.position.y < start.y);
		Vector3 moved = cam.position;
		Open("Item Shop");
		Host.MoveFinger(new Vector2(300, 300), new Vector2(500, 250));
		Host.Frame();
		// With a panel open, the same drag must leave the camera exactly where it was.
		Assert.Equal(moved, cam.position);
		Close();
		Host.MoveFinger(new Vector2(500, 300), new Vector2(300, 300));
		Host.Frame();
		// After the panel closes, a 200 px drag to the left moves the camera back towards smaller
		// x.
		Assert.True(cam.position.x < moved.x);
	}

	[Fact]
	public void Job24_InAppPurchases_UnpaidIsRefusedAndAPaidHeroAllHeroesAndPacksAreGiven()
	{
		Game.Start();
		TG_ContentScroll scroll = HeroScreen();
		int errors = Debug.errors.Count;
		Session.Swipe(scroll, 3);
		Session.Press(scroll.unlockButton);
		Assert.True(TG_CostumeManager.instance.FindCostumeWithID("hero2").isLocked);
		Assert.True(scroll.unlockButton.gameObject.activeSelf);
		TG_InAppManager.instance.PurchaseProduct("coins_small");
		// A product that was not paid for gives nothing: the wallet stays at the fresh game's 0.
		Assert.Equal(0, TG_Statistic.instance.coinWallet);

		UM_InAppPurchaseManager.Client.MarkBoughtForTest("hero2");
		Session.Press(scroll.unlockButton);
		Assert.False(TG_CostumeManager.instance.FindCostumeWithID("hero2").isLocked);
		Assert.True(scroll.playButton.gameObject.activeSelf);
		// Once hero2 is marked bought, the same unlock press works and the counter goes from 1/6
		// to 2/6.
		Assert.Equal("2/6", scroll.pageNumberText.text);

		// Bought elsewhere (another device), restored signed out: all heroes, and the panel asks to sign in.
		TG_MobileManager.instance.Disconnect();
		UM_InAppPurchaseManager.Client.MarkBoughtForTest("unlockAll");
		Session.Press(scroll.restoreButton);
		Host.Seconds(1f);
		Assert.True(scroll.loadingPanelGO.activeSelf && scroll.loadingNoLoginGo.activeSelf);
		Session.Press(scroll.backButton);
		// The back button closes the sign-in panel. The counter shows all six heroes unlocked.
		Assert.False(scroll.loadingPanelGO.activeSelf);
		Assert.Equal("6/6", scroll.pageNumberText.text);

		UM_InAppPurchaseManager.Client.MarkBoughtForTest("coins_small");
		UM_InAppPurchaseManager.Client.MarkBoughtForTest("gems_large");
		TG_InAppManager.instance.PurchaseProduct("coins_small");
		TG_InAppManager.instance.PurchaseProduct("coins_small");
		TG_InAppManager.instance.PurchaseProduct("gems_large");
		// Starting from the 0 coins above, two coins_small purchases come to 5000 coins. A bought
		// pack can therefore be taken more than once.
		Assert.Equal(5000, TG_Statistic.instance.coinWallet);
		Assert.Equal(200, TG_Statistic.instance.gem);
		NoErrorsSince(errors);
	}

	// Training: prices and durations by level, coins or gems, one hero at a time, refusals and the max level.
	[Fact]
	public void Rules_Training_PricesByLevelOneAtATimeRefusalsAndMax()
	{
		Game.Start();
		TG_HqManagerTraining training = TG_HqManager.instance.trainingManger;
		TG_Statistic stats = TG_Statistic.instance;
		Assert.False(training.UpgradeHero("hero1"));
		// Before any coins are given, both are refused. hero2 is also not bought.
		Assert.False(training.UpgradeHero("hero2"));

		UM_InAppPurchaseManager.Client.MarkBoughtForTest("hero5");
		TG_InAppManager.instance.RestoreTransactions();
		// As in the headquarters test, Init after the restore adds hero5 to the training list.
		training.Init();
		stats.coinWallet = 5000;
		stats.gem = 20;
		Assert.True(training.UpgradeHero("hero1"));
		Assert.Equal(4500, stats.coinWallet);
		// hero1's first level costs 500 coins (5000 to 4500) and trains for 60 s.
		Assert.Equal(60f, training.currentTrainingTime);
		Assert.False(training.UpgradeHero("hero5"));
		// While hero1 trains, hero5 can neither start training nor be finished with gems.
		Assert.False(training.InstantUpgrade("hero5"));
		Host.Seconds(61f, 0.5f);
		Assert.Equal(1, training.GetHeroById("hero1").currentLevel);

		Assert.True(training.UpgradeHero("hero5"));
		Assert.Equal(10, stats.gem);
		// hero5's first level is paid in gems, 20 to 10, and trains for 120 s. Finishing it at
		// once costs 5 more.
		Assert.Equal(120f, training.currentTrainingTime);
		Assert.True(training.InstantUpgrade("hero5"));
		Assert.Equal(5, stats.gem);
		Assert.False(training.UpgradeHero("hero5"));

		Assert.True(training.UpgradeHero("hero1"));
		Assert.Equal(3000, stats.coinWallet);
		// hero1's second level costs 1500 coins (4500 to 3000) and takes 300 s. With 5 gems left,
		// the instant finish is refused.
		Assert.Equal(300f, training.currentTrainingTime);
		Assert.False(training.InstantUpgrade("hero1"));
		stats.gem = 100;
		Assert.True(training.InstantUpgrade("hero1"));
		// Finishing hero1's second level at once costs 15 gems (100 to 85).
		Assert.Equal(85, stats.gem);
		Assert.True(training.UpgradeHero("hero1"));
		Assert.True(training.InstantUpgrade("hero1"));
		Assert.Equal(3, training.GetHeroHealthById("hero1"));
		Assert.False(training.UpgradeHero("hero1"));
		// The third level takes the last 3000 coins. After it hero1 has 3 health and no further
		// level.
		Assert.Equal(0, stats.coinWallet);
	}

	// While a hero trains it cannot be played: the hero screen blocks its play button and counts down.
	[Fact]
	public void Rules_HeroSelection_AHeroInTrainingCannotBePlayed()
	{
		Game.Start();
		// 500 coins pay exactly for hero1's first level, as in the rules test above.
		TG_Statistic.instance.coinWallet = 500;
		Assert.True(TG_HqManager.instance.trainingManger.UpgradeHero("hero1"));
		TG_ContentScroll scroll = HeroScreen();
		Assert.Equal("hero1", scroll.heroNameText.text);
		Assert.False(scroll.playButton.interactable);
		// The countdown starts from 00:59 or just below, depending on the frame, hence the prefix
		// check.
		Assert.StartsWith("HERO IN TRAINING\n00:5", scroll.inTrainingText.text);
		Host.Seconds(60f, 0.5f);
		Assert.Equal(1, TG_HqManager.instance.trainingManger.GetHeroById("hero1").currentLevel);
		Session.Swipe(scroll, 3);
		// Swiping to hero2's card and back to hero1's refreshes the card, and the play button is
		// on again once training is over.
		Session.Swipe(scroll, 2);
		Assert.True(scroll.playButton.interactable);
	}

	// Power-ups: the price of each level (coins, then gems for the last), the value each level gives,
	// refusal when short, nothing past the max level.
	[Fact]
	public void Rules_Powerups_PricesByLevelRefusalAndMax()
	{
		Game.Start();
		TG_HqManagerPowerup powerups = TG_HqManager.instance.powerupManager;
		TG_Statistic stats = TG_Statistic.instance;
		stats.coinWallet = 499;
		// 499 coins is one short of the first level's 500, so the level stays 0 and the value 200.
		powerups.UpgradePowerup("Teleporting Ufo");
		Assert.Equal(0, powerups.powerupData[5].currentLevel);
		Assert.Equal(200f, powerups.GetPowerupValue("Teleporting Ufo"));

		stats.coinWallet = 7500;
		for (int i = 0; i < 5; i++) powerups.UpgradePowerup("Teleporting Ufo");
		Assert.Equal(0, stats.coinWallet);
		// The five tries with 7500 coins reach level 4 and spend every coin, so the four coin
		// levels cost 7500 in all. The fifth try is refused.
		Assert.Equal(4, powerups.powerupData[5].currentLevel);
		Assert.Equal(400f, powerups.GetPowerupValue("Teleporting Ufo"));
		stats.gem = 20;
		powerups.UpgradePowerup("Teleporting Ufo");
		powerups.UpgradePowerup("Teleporting Ufo");
		Assert.Equal(0, stats.gem);
		// The last level costs 20 gems. The second gem try is refused at the maximum level, and
		// the value ends at 450.
		Assert.Equal(5, powerups.powerupData[5].currentLevel);
		Assert.Equal(450f, powerups.GetPowerupValue("Teleporting Ufo"));
		// Super Motor was never upgraded here, so it keeps its starting 10.
		Assert.Equal(10f, powerups.GetPowerupValue("Super Motor"));
	}
}
