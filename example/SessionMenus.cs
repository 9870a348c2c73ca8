// The scenes between runs played as a player would: hero selection, the hostage gallery, the headquarters
// and the in-app purchases. Starts with its own fresh Scenes.Start().
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Session
{
	public static void Menus()
	{
		Scenes.Start();
		HeroSelection();
		Hostages();
		Headquarters();
		Purchases();
		RandomHeroForANewPlayer();
	}

	// ---- what a player does on these screens ----

	// A tap on a button the player can press (an inactive or disabled button takes no tap).
	public static bool Press(Button button)
	{
		if (!button.interactable || !button.gameObject.activeInHierarchy) return false;
		button.onClick.Invoke();
		return true;
	}

	// From the in-game main menu: the hero or headquarters button, then the fade and the load. While the
	// menu bar's part is not joined, the fade is asked for as its button would.
	public static void FromMainMenu(GameObject button, string scene)
	{
		Button b = button.GetComponent<Button>();
		if (b == null || !Press(b) || TG_Transition.instance.sceneName != scene)
		{
			Console.WriteLine("(main menu's " + button.name + " not joined: fading to " + scene + " through TG_Transition)");
			TG_Transition.instance.sceneName = scene;
			TG_Transition.instance.FadeIn();
		}
		Host.Seconds(1.5f);
	}

	// A swipe that leaves the scroll's card near the middle of the screen; the scroll snaps to it.
	public static void Swipe(MonoBehaviour scroll, int card)
	{
		Vector3 p = scroll.transform.position;
		scroll.transform.position = new Vector3(-card * scroll.GetComponent<Scenes.CardRow>().spacing + 2f, p.y, p.z);
		Host.Seconds(0.5f);
	}

	static string Scene() { return SceneManager.GetActiveScene().name; }

	// ---- Job 18: hero selection ----

	static void HeroSelection()
	{
		FromMainMenu(TG_StaticVars.instance.mainMenuBar.heroButton, "SelectHeroScene");
		TG_ContentScroll scroll = TG_HeroSelectionScreen.instance.contentScroll;
		Console.WriteLine("Job 18 Hero selection: " + Scene() + " opens on " + scroll.heroNameText.text + ", unlocked " + scroll.pageNumberText.text + ", play shown " + scroll.playButton.gameObject.activeSelf);
		Swipe(scroll, 3);
		Console.WriteLine("Job 18 Hero selection: browsed to " + scroll.heroNameText.text + " (" + scroll.heroDescText.text + "), unlock for " + scroll.unlockPriceText.text + " shown " + scroll.unlockButton.gameObject.activeSelf + ", play shown " + scroll.playButton.gameObject.activeSelf);
		Press(scroll.restoreButton);
		Host.Seconds(1f);
		Console.WriteLine("Job 18 Hero selection: restore purchases -> hero2 locked " + TG_CostumeManager.instance.FindCostumeWithID("hero2").isLocked + ", panel 'not logged in' shown " + (scroll.loadingPanelGO.activeSelf && scroll.loadingNoLoginGo.activeSelf));
		Press(scroll.backButton);
		Swipe(scroll, 1);
		Press(scroll.playButton);
		Host.Seconds(1.5f);
		Console.WriteLine("Job 18 Hero selection: random hero chosen -> " + Scene() + " with " + TG_CostumeManager.instance.selectedCostume.id + " (random " + TG_Statistic.instance.randomHero + ")");
	}

	// A new player (a new phone, nothing on the game's server), one hero unlocked: the random card starts a run with it.
	static void RandomHeroForANewPlayer()
	{
		string phone = Environment.GetEnvironmentVariable("TG_DATA_PATH");
		Environment.SetEnvironmentVariable("TG_DATA_PATH", System.IO.Path.Combine(phone, "new player"));
		GameServer.Clear();
		Scenes.Start();
		FromMainMenu(TG_StaticVars.instance.mainMenuBar.heroButton, "SelectHeroScene");
		TG_ContentScroll scroll = TG_HeroSelectionScreen.instance.contentScroll;
		string unlocked = scroll.pageNumberText.text;
		Swipe(scroll, 1);
		Press(scroll.playButton);
		Host.Seconds(1.5f);
		Console.WriteLine("Job 18 Hero selection: a new player, unlocked " + unlocked + ": the random card -> " + Scene() + ", the run's leader " + TG_PlayerManager.instance.mainCharControl.costume.id);
		Environment.SetEnvironmentVariable("TG_DATA_PATH", phone);
	}

	// ---- Job 24: in-app purchases (the billing stand-in answers unpaid) ----

	static void Purchases()
	{
		FromMainMenu(TG_StaticVars.instance.mainMenuBar.heroButton, "SelectHeroScene");
		TG_ContentScroll scroll = TG_HeroSelectionScreen.instance.contentScroll;
		Swipe(scroll, 3);
		int errors = Debug.errors.Count;
		Press(scroll.unlockButton);
		Host.Frames(2);
		Console.WriteLine("Job 24 In-app purchases: buy " + scroll.heroNameText.text + " for " + scroll.unlockPriceText.text + " -> refused, still locked " + TG_CostumeManager.instance.FindCostumeWithID("hero2").isLocked + ", unlock shown " + scroll.unlockButton.gameObject.activeSelf);
		Swipe(scroll, 0);
		Press(scroll.unlockButton);
		Host.Frames(2);
		Console.WriteLine("Job 24 In-app purchases: unlock all for " + scroll.unlockPriceText.text + " -> refused, unlocked " + scroll.pageNumberText.text);
		int coins = TG_Statistic.instance.coinWallet, gems = TG_Statistic.instance.gem;
		TG_InAppManager.instance.PurchaseProduct("coins_small");
		TG_InAppManager.instance.PurchaseProduct("gems_small");
		Console.WriteLine("Job 24 In-app purchases: coin pack " + TG_InAppManager.instance.GetProductInfo("coins_small").LocalizedPrice + " and gem pack " + TG_InAppManager.instance.GetProductInfo("gems_small").LocalizedPrice + " -> refused, wallet " + coins + " -> " + TG_Statistic.instance.coinWallet + ", gems " + gems + " -> " + TG_Statistic.instance.gem);
	}

	// ---- Job 19: hostages ----

	static void Hostages()
	{
		SceneManager.LoadScene("SelectHostageScene");
		Host.Seconds(1f);
		TG_ContentScrollHostage gallery = Live<TG_ContentScrollHostage>();
		Console.WriteLine("Job 19 Hostages: gallery opens on " + gallery.heroNameText.text + " (" + gallery.heroDescText.text + ") " + gallery.pageNumberText.text);
		Press(gallery.backButton);
		Host.Seconds(0.5f);
		// A destination reached: the result screen shows the princess screen, which rescues the next hostage.
		for (int i = 0; i < 2; i++)
		{
			int coins = TG_Statistic.instance.coinWallet, gems = TG_Statistic.instance.gem;
			TG_StaticVars.instance.princessScreen.Show();
			Console.WriteLine("Job 19 Hostages: rescued " + TG_StaticVars.instance.princessScreen.hostageName.text + ", bonus coins " + (TG_Statistic.instance.coinWallet - coins) + ", gems " + (TG_Statistic.instance.gem - gems));
		}
		SceneManager.LoadScene("SelectHostageScene");
		Host.Seconds(1f);
		gallery = Live<TG_ContentScrollHostage>();
		Console.WriteLine("Job 19 Hostages: gallery opens on the last rescued " + gallery.heroNameText.text + " " + gallery.pageNumberText.text + ", rescued label " + gallery.rescuedText.gameObject.activeSelf + "; rescued " + TG_HostageManager.instance.FindUnlockedHostageToString());
		Press(gallery.backButton);
		Host.Seconds(0.5f);
	}

	// ---- Job 20: headquarters ----

	static void Headquarters()
	{
		FromMainMenu(TG_StaticVars.instance.mainMenuBar.headquarterButton, "HeadquarterScene");
		TG_HqManagerTraining training = TG_HqManager.instance.trainingManger;
		Console.WriteLine("Job 20 Headquarters: " + Scene() + ", buildings open: " + string.Join(", ", Array.FindAll(Scenes.HqBuildings, b => HqButton("Nav " + b).interactable)));
		// A finger moves 200 px to the right, before and while a panel is open.
		Transform cam = Camera.main.transform;
		string x = cam.position.x.ToString("0.0");
		Host.MoveFinger(new Vector2(300, 300), new Vector2(500, 300));
		Host.Frame();
		string moved = cam.position.x.ToString("0.0");
		TG_HqTrainingItem row = OpenTraining();
		Host.MoveFinger(new Vector2(300, 300), new Vector2(500, 300));
		Host.Frame();
		Console.WriteLine("Job 20 Headquarters: a finger moves right: the camera follows, x " + x + " -> " + moved + "; with a panel open it holds still at " + cam.position.x.ToString("0.0"));
		Console.WriteLine("Job 20 Headquarters: train " + row.nameText.text + " for " + row.upgradeValueText.text + " coins with " + TG_Statistic.instance.coinWallet + " -> refused, button enabled " + row.UpgradeButton.interactable + ", upgrade " + training.UpgradeHero("hero1"));
		ClosePanel();
		// The coins and gems of earlier runs.
		TG_Statistic.instance.coinWallet += 10000;
		TG_Statistic.instance.gem += 60;
		row = OpenTraining();
		Press(row.UpgradeButton);
		Host.Seconds(5f);
		Console.WriteLine("Job 20 Headquarters: trained " + row.nameText.text + " with coins -> wallet " + TG_Statistic.instance.coinWallet + ", timer " + row.levelTimerText[0].text + " (" + Mathf.CeilToInt(training.currentTrainingTime) + " s left), second hero may train " + training.UpgradeHero("hero2"));
		ClosePanel();
		Press(HqButton("Nav Hall of Heroes"));
		Host.Seconds(1.5f);
		TG_ContentScroll heroes = TG_HeroSelectionScreen.instance.contentScroll;
		Swipe(heroes, 2);
		Console.WriteLine("Job 18 Hero selection: " + Scene() + " while training: play enabled " + heroes.playButton.interactable + ", '" + heroes.inTrainingText.text.Replace("\n", " ") + "'");
		Press(heroes.backButton);
		Host.Seconds(1.5f);
		row = OpenTraining();
		Console.WriteLine("Job 20 Headquarters: back in " + Scene() + ", timer " + row.levelTimerText[0].text + ", finish now for " + row.instantValueText.text + " gems");
		Press(row.UpgradeButton);
		Host.Frames(2);
		Console.WriteLine("Job 20 Headquarters: instant finish -> level " + training.GetHeroById("hero1").currentLevel + ", gems " + TG_Statistic.instance.gem + ", training " + training.IsSomeoneUpgrading());
		Press(row.UpgradeButton);
		Host.Seconds(training.currentTrainingTime + 1f, 0.5f);
		Console.WriteLine("Job 20 Headquarters: level 2 trained for " + training.GetHeroById("hero1").trainingPrice[1] + " coins, its timer ran out -> level " + training.GetHeroById("hero1").currentLevel + ", health in the run " + training.GetHeroHealthById("hero1") + ", new-event badge " + TG_HqManager.instance.isNewEvent);
		ClosePanel();
		Press(HqButton("Nav Powerup Center"));
		Host.Seconds(2f);
		TG_HqPowerup.PowerupUI motor = Live<TG_HqPowerup>().powerupItems[0];
		for (int i = 0; i < 6; i++)
		{
			string price = motor.valueText.text == "MAX" ? "MAX" : motor.valueText.text + (motor.gemIcon.activeSelf ? " gems" : " coins");
			bool pressed = Press(motor.upgradeButton);
			Console.WriteLine("Job 20 Headquarters: " + motor.nameText.text + " upgrade for " + price + (pressed ? "" : " (disabled)") + " -> " + motor.descText.text + ", next " + motor.valueText.text + ", wallet " + TG_Statistic.instance.coinWallet + ", gems " + TG_Statistic.instance.gem);
		}
		Console.WriteLine("Job 20 Headquarters: the run's Super Motor lasts " + TG_HqManager.instance.powerupManager.GetPowerupValue("Super Motor") + " s");
		ClosePanel();
		Press(HqButton("Nav Item Shop"));
		Host.Seconds(2f);
		Console.WriteLine("Job 20 Headquarters: item shop open " + Scene() + ", equipped: " + string.Join(", ", TG_HqManager.instance.itemShopManager.itemsData.FindAll(d => d.isEquipped).ConvertAll(d => d.name)) + " (items come from the lucky spin)");
		ClosePanel();
		Press(HqButton("iapButton"));
		Host.Seconds(2f);
		BankData pack = TG_HqManager.instance.bankManager.GetDataByID("coins_small");
		Console.WriteLine("Job 20 Headquarters: bank open, coins_small " + TG_InAppManager.instance.GetProductInfo("coins_small").LocalizedPrice + " for " + pack.value + " " + pack.valueType);
		Console.WriteLine("Job 20 Headquarters: Life Insurance built " + TG_HqManager.instance.buildingManager.GetBuiltStatus("Life Insurance") + ", its button enabled " + HqButton("Nav Life Insurance").interactable + " (the run offers a revive only once it is built)");
		ClosePanel();
		Press(HqButton("backButton"));
		Host.Seconds(1.5f);
		LuckySpinItem();
	}

	// Back in "InGame": the lucky spin (InGameScreens' part) equips the item it lands on; the run uses it up.
	static void LuckySpinItem()
	{
		TG_LuckySpin spin = TG_StaticVars.instance.luckySpinScreen;
		var button = (Button)typeof(TG_LuckySpin).GetField("spinButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(spin);
		try { spin.FadeIn(); } catch (Exception) { button = null; }
		Host.Seconds(0.5f);
		if (button == null || !Press(button))
		{
			Console.WriteLine("Job 20 Headquarters: " + Scene() + ", the lucky spin's button is not there yet (InGameScreens' part): no item equipped");
			return;
		}
		Host.Seconds(8f);
		Console.WriteLine("Job 20 Headquarters: the lucky spin equipped: " + string.Join(", ", TG_HqManager.instance.itemShopManager.itemsData.FindAll(d => d.isEquipped).ConvertAll(d => d.name)));
	}

	// The one of the scene (prefabs are not).
	public static T Live<T>() where T : Component
	{
		return System.Linq.Enumerable.First(Host.Live<T>(), c => c.gameObject.activeInHierarchy);
	}

	static Button HqButton(string name)
	{
		return System.Linq.Enumerable.First(Host.Live<Button>(), b => b.name == name && b.transform.parent == TG_HqManager.instance.hqScreenCanvas.transform);
	}

	static TG_HqTrainingItem OpenTraining()
	{
		Press(HqButton("Nav Training Center"));
		Host.Seconds(2f);
		foreach (string e in Debug.errors) if (e.Contains("Hq")) Console.WriteLine(e.Substring(0, Math.Min(600, e.Length)));
		return Live<TG_HqTraining>().trainingUI[0];
	}

	static void ClosePanel()
	{
		Press(HqButton("backButton"));
		Host.Seconds(2f);
	}
}
