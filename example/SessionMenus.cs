// The scenes between runs played as a player would: hero selection, the hostage gallery, the headquarters
// and the in-app purchases. Starts with its own fresh Scenes.Start().
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Session
{
	/// <summary>
	/// The steps share the one game started here. Each begins where the one before leaves the game,
	/// so their order matters.
	/// </summary>
	public static void Menus()
	{
		Scenes.Start();
		HeroSelection();
		Hostages();
		Headquarters();
		Purchases();
	}

	// ---- what a player does on these screens ----

	// A tap on a button the player can press (an inactive or disabled button takes no tap).
	public static bool Press(Button button)
	{
		// A button that cannot take a tap is not invoked. The false result lets callers print
		// whether the press happened.
		if (!button.interactable || !button.gameObject.activeInHierarchy) return false;
		button.onClick.Invoke();
		return true;
	}

	// From the in-game main menu: the hero or headquarters button, then the fade and the load.
	public static void FromMainMenu(GameObject button)
	{
		// The press result is ignored; 1.5 s of play covers the 0.3 s fade and the scene load.
		Press(button.GetComponent<Button>());
		Host.Seconds(1.5f);
	}

	// A swipe that leaves the scroll's card near the middle of the screen; the scroll snaps to it.
	public static void Swipe(MonoBehaviour scroll, int card)
	{
		Vector3 p = scroll.transform.position;
		// The row is placed at x = -card × spacing + 2. With a spacing of 10, card 3 puts it at
		// -28, two units off the card's own place. The half second below lets the snap finish.
		scroll.transform.position = new Vector3(-card * scroll.GetComponent<Scenes.CardRow>().spacing + 2f, p.y, p.z);
		Host.Seconds(0.5f);
	}

	/// <summary>
	/// The active scene's name, printed to show which scene a step ends in.
	/// </summary>
	static string Scene() { return SceneManager.GetActiveScene().name; }

	// ---- Job 18: hero selection ----

	static void HeroSelection()
	{
		FromMainMenu(TG_StaticVars.instance.mainMenuBar.heroButton);
		TG_ContentScroll scroll = TG_HeroSelectionScreen.instance.contentScroll;
		Console.WriteLine("Job 18 Hero selection: " + Scene() + " opens on " + scroll.heroNameText.text + ", unlocked " + scroll.pageNumberText.text + ", play shown " + scroll.playButton.gameObject.activeSelf);
		// Card 3 is hero2 in the costume order, the costume whose lock the restore line below
		// checks.
		Swipe(scroll, 3);
		Console.WriteLine("Job 18 Hero selection: browsed to " + scroll.heroNameText.text + " (" + scroll.heroDescText.text + "), unlock for " + scroll.unlockPriceText.text + " shown " + scroll.unlockButton.gameObject.activeSelf + ", play shown " + scroll.playButton.gameObject.activeSelf);
		Press(scroll.restoreButton);
		// One second for the restore's answer before the lock and the panel are read.
		Host.Seconds(1f);
		Console.WriteLine("Job 18 Hero selection: restore purchases -> hero2 locked " + TG_CostumeManager.instance.FindCostumeWithID("hero2").isLocked + ", panel 'not logged in' shown " + (scroll.loadingPanelGO.activeSelf && scroll.loadingNoLoginGo.activeSelf));
		Press(scroll.backButton);
		// Card 1 is the random entry. Pressing play on it picks a hero, which is printed with the
		// random flag.
		Swipe(scroll, 1);
		Press(scroll.playButton);
		Host.Seconds(1.5f);
		Console.WriteLine("Job 18 Hero selection: random hero chosen -> " + Scene() + " with " + TG_CostumeManager.instance.selectedCostume.id + " (random " + TG_Statistic.instance.randomHero + ")");
	}

	// A new player (a new phone, another game-service account), one hero unlocked: the random card starts a
	// run with it.
	public static void RandomHeroForANewPlayer()
	{
		// The data path and the game-service player are saved first and put back at the end, so
		// whatever runs after this sees the same phone and account as before.
		string phone = Environment.GetEnvironmentVariable("TG_DATA_PATH");
		UM_Player player = UM_GameServiceManager.LocalPlayer;
		// A folder under the current data path holds the new player's save. TG_DATA_PATH must be
		// set, since Path.Combine throws on a null path.
		Environment.SetEnvironmentVariable("TG_DATA_PATH", System.IO.Path.Combine(phone, "new player"));
		UM_GameServiceManager.LocalPlayer = new UM_Player("new-player", "New Player");
		// This step does its own Start, so the new folder and player are in place before any data
		// is loaded.
		Scenes.Start();
		FromMainMenu(TG_StaticVars.instance.mainMenuBar.heroButton);
		TG_ContentScroll scroll = TG_HeroSelectionScreen.instance.contentScroll;
		// Read before the swipe, while the screen still shows the page it opened on.
		string unlocked = scroll.pageNumberText.text;
		Swipe(scroll, 1);
		Press(scroll.playButton);
		Host.Seconds(1.5f);
		Console.WriteLine("Job 18 Hero selection: a new player, unlocked " + unlocked + ": the random card -> " + Scene() + ", the run's leader " + TG_PlayerManager.instance.mainCharControl.costume.id);
		// The game is quit before the player and the path are put back.
		Host.Quit();
		UM_GameServiceManager.LocalPlayer = player;
		Environment.SetEnvironmentVariable("TG_DATA_PATH", phone);
	}

	// ---- Job 24: in-app purchases (the billing stand-in answers unpaid) ----

	static void Purchases()
	{
		FromMainMenu(TG_StaticVars.instance.mainMenuBar.heroButton);
		TG_ContentScroll scroll = TG_HeroSelectionScreen.instance.contentScroll;
		Swipe(scroll, 3);
		// Card 3 is hero2; Press returns false if the unlock button is hidden or disabled on it.
		bool pressed = Press(scroll.unlockButton);
		// Two frames for the billing answer. An unpaid answer leaves hero2 locked.
		Host.Frames(2);
		Console.WriteLine("Job 24 In-app purchases: buy " + scroll.heroNameText.text + " for " + scroll.unlockPriceText.text + " pressed " + pressed + ": still locked " + TG_CostumeManager.instance.FindCostumeWithID("hero2").isLocked + ", unlock shown " + scroll.unlockButton.gameObject.activeSelf);
		// Card 0 is the unlockAll entry; its price is read from the same unlock text.
		Swipe(scroll, 0);
		pressed = Press(scroll.unlockButton);
		Host.Frames(2);
		Console.WriteLine("Job 24 In-app purchases: unlock all for " + scroll.unlockPriceText.text + " pressed " + pressed + ": unlocked " + scroll.pageNumberText.text);
	}

	// ---- Job 19: hostages ----

	// Runs to their results until the last hostage is rescued: each destination reached rescues the next
	// one, with its bonus. The results' hostage button then shows the gallery.
	static void Hostages()
	{
		bool locked = true;
		// At most eight runs. If the destination is not reached often enough to free every
		// hostage, the loop ends there with no gallery shown.
		for (int run = 0; run < 8 && locked; run++)
		{
			TG_StaticVars vars = TG_StaticVars.instance;
			TG_Statistic stat = TG_Statistic.instance;
			// Distance, destination and gems are taken before the run, so the printout can show
			// the distance before it and the gems the rescue added.
			float last = stat.distanceLast, destination = stat.destinationCurrent;
			int gems = stat.gem;
			ScreenPlay.ToResults();
			// The princess screen is up only after a run that reached the destination.
			if (vars.princessScreen.gameObject.activeSelf)
			{
				Console.WriteLine("Job 19 Hostages: " + Mathf.FloorToInt(last) + " m + a run of " + Mathf.FloorToInt(stat.distanceCurrent) + " m reach the destination " + destination
					+ ": rescued " + vars.princessScreen.hostageName.text + ", bonus coins " + vars.princessScreen.bonusText.text + ", gems " + (stat.gem - gems));
				ScreenPlay.Click(vars.princessScreen.closeButton);
			}
			// Read after the princess screen closes. Once no hostage is locked, the gallery branch
			// below runs once and the loop ends.
			locked = TG_HostageManager.instance.allHostages.Exists(h => h.isLocked);
			if (locked)
			{
				// Another run from the results, with the 1.5 s wait used after the other
				// scene-changing presses.
				ScreenPlay.Click(vars.resultScreen.playButton);
				Host.Seconds(1.5f);
				continue;
			}
			ScreenPlay.Click(vars.resultScreen.hostageButton);
			Host.Seconds(1.5f);
			TG_ContentScrollHostage gallery = vars.hostageSelectionScreen.GetComponentInChildren<TG_ContentScrollHostage>();
			Console.WriteLine("Job 19 Hostages: gallery opens on " + gallery.heroNameText.text + " " + gallery.pageNumberText.text + ", rescued label " + gallery.rescuedText.gameObject.activeSelf + "; rescued " + TG_HostageManager.instance.FindUnlockedHostageToString());
			ScreenPlay.Click(gallery.backButton);
			// After the gallery a last run starts, and the loop stops because locked is now false.
			ScreenPlay.Click(vars.resultScreen.playButton);
			Host.Seconds(1.5f);
		}
	}

	// ---- Job 20: headquarters ----

	static void Headquarters()
	{
		FromMainMenu(TG_StaticVars.instance.mainMenuBar.headquarterButton);
		TG_HqManagerTraining training = TG_HqManager.instance.trainingManger;
		TG_Statistic stat = TG_Statistic.instance;
		// A building counts as open when its "Nav" button under the headquarters canvas can be
		// pressed.
		Console.WriteLine("Job 20 Headquarters: " + Scene() + ", buildings open: " + string.Join(", ", Array.FindAll(Scenes.HqBuildings, b => HqButton("Nav " + b).interactable)));
		// A finger moves 200 px to the right, before and while a panel is open.
		Transform cam = Camera.main.transform;
		// The camera's x is read before the move and one frame after it, to one decimal.
		string x = cam.position.x.ToString("0.0");
		Host.MoveFinger(new Vector2(300, 300), new Vector2(500, 300));
		Host.Frame();
		string moved = cam.position.x.ToString("0.0");
		// The Training Center: hero1's button trains it for coins; the timer runs down.
		TG_HqTrainingItem row = OpenTraining();
		Host.MoveFinger(new Vector2(300, 300), new Vector2(500, 300));
		Host.Frame();
		Console.WriteLine("Job 20 Headquarters: a finger moves right: the camera follows, x " + x + " -> " + moved + "; with a panel open it holds still at " + cam.position.x.ToString("0.0"));
		// Wallet, gems and the price text are read before the press, so the change can be printed.
		int coins = stat.coinWallet, gems = stat.gem;
		string price = row.upgradeValueText.text;
		bool pressed = Press(row.UpgradeButton);
		// The timer is read five seconds in, then again ten seconds later to show it running down.
		Host.Seconds(5f);
		Console.WriteLine("Job 20 Headquarters: train " + row.nameText.text + " for " + price + " coins: pressed " + pressed + ", wallet " + coins + " -> " + stat.coinWallet + ", timer " + Timer(row) + " (" + Mathf.CeilToInt(training.currentTrainingTime) + " s left)");
		Host.Seconds(10f);
		Console.WriteLine("Job 20 Headquarters: 10 s later, timer " + Timer(row) + " (" + Mathf.CeilToInt(training.currentTrainingTime) + " s left)");
		ClosePanel();
		// The Hall of Heroes opens hero selection while hero1 is training.
		Press(HqButton("Nav Hall of Heroes"));
		Host.Seconds(1.5f);
		TG_ContentScroll heroes = TG_HeroSelectionScreen.instance.contentScroll;
		// Card 2 is hero1, the hero in training; its play button and training text are printed.
		Swipe(heroes, 2);
		Console.WriteLine("Job 18 Hero selection: " + Scene() + " while training: play enabled " + heroes.playButton.interactable + ", '" + heroes.inTrainingText.text.Replace("\n", " ") + "'");
		Press(heroes.backButton);
		Host.Seconds(1.5f);

		// Back in the Training Center: the same button now finishes the training for gems.
		row = OpenTraining();
		gems = stat.gem;
		price = row.instantValueText.text;
		Console.WriteLine("Job 20 Headquarters: back in " + Scene() + ", timer " + Timer(row) + ", finish now for " + price + " gems shown " + row.instantPayPanel.activeSelf);
		pressed = Press(row.UpgradeButton);
		Host.Frames(2);
		Console.WriteLine("Job 20 Headquarters: finish now pressed " + pressed + ": gems " + gems + " -> " + stat.gem + ", level " + training.GetHeroById("hero1").currentLevel + ", training " + training.IsSomeoneUpgrading());
		coins = stat.coinWallet;
		price = row.upgradeValueText.text;
		pressed = Press(row.UpgradeButton);
		// The time left is read right after the coin press. Play then runs one second past it, so
		// the level has risen by the time it is read.
		float left = training.currentTrainingTime;
		Host.Seconds(left + 1f, 0.5f);
		Console.WriteLine("Job 20 Headquarters: the next level for " + price + " coins: pressed " + pressed + ", wallet " + coins + " -> " + stat.coinWallet + "; after " + Mathf.CeilToInt(left) + " s level "
			+ training.GetHeroById("hero1").currentLevel + ", health in the run " + training.GetHeroHealthById("hero1") + ", new-event badge " + TG_HqManager.instance.isNewEvent);
		ClosePanel();

		// The Powerup Center: Super Motor's button, pressed until the wallet or the max level stops it.
		Press(HqButton("Nav Powerup Center"));
		Host.Seconds(2f);
		// The first powerup row, the one labelled Super Motor in the printouts.
		TG_HqPowerup.PowerupUI motor = Live<TG_HqPowerup>().powerupItems[0];
		// Up to six presses. A press that changes neither coins nor gems means the wallet or the
		// max level stopped it, and the loop breaks.
		for (int i = 0; i < 6; i++)
		{
			// "MAX" shows at the top level. Otherwise the gem icon tells whether the price is in
			// gems or coins.
			price = motor.valueText.text == "MAX" ? "MAX" : motor.valueText.text + (motor.gemIcon.activeSelf ? " gems" : " coins");
			coins = stat.coinWallet;
			gems = stat.gem;
			pressed = Press(motor.upgradeButton);
			Console.WriteLine("Job 20 Headquarters: " + motor.nameText.text + " upgrade for " + price + " pressed " + pressed + " -> " + motor.descText.text + ", next " + motor.valueText.text + ", wallet " + coins + " -> " + stat.coinWallet + ", gems " + gems + " -> " + stat.gem);
			if (coins == stat.coinWallet && gems == stat.gem) break;
		}
		Console.WriteLine("Job 20 Headquarters: the run's Super Motor lasts " + TG_HqManager.instance.powerupManager.GetPowerupValue("Super Motor") + " s");
		ClosePanel();
		Press(HqButton("Nav Item Shop"));
		Host.Seconds(2f);
		Console.WriteLine("Job 20 Headquarters: item shop open " + Scene() + ", equipped [" + ScreenPlay.Equipped() + "]");
		ClosePanel();

		// The bank: its pack buttons go to billing, which answers unpaid.
		Press(HqButton("iapButton"));
		Host.Seconds(2f);
		BankData pack = TG_HqManager.instance.bankManager.GetDataByID("coins_small");
		Console.WriteLine("Job 20 Headquarters: bank open " + Live<RectTransform>("Bank").gameObject.activeInHierarchy + ", coins_small " + TG_InAppManager.instance.GetProductInfo("coins_small").LocalizedPrice + " for " + pack.value + " " + pack.valueType);
		coins = stat.coinWallet;
		gems = stat.gem;
		// A single & makes both buttons get pressed even when the first press fails; pressed is
		// true only if both went through.
		pressed = Press(Live<Button>("coins_small")) & Press(Live<Button>("gems_small"));
		// Two frames for the billing answer before the wallet is read.
		Host.Frames(2);
		Console.WriteLine("Job 24 In-app purchases: the bank's coin pack and gem pack pressed " + pressed + ": wallet " + coins + " -> " + stat.coinWallet + ", gems " + gems + " -> " + stat.gem);
		Console.WriteLine("Job 20 Headquarters: Life Insurance built " + TG_HqManager.instance.buildingManager.GetBuiltStatus("Life Insurance") + ", its button enabled " + HqButton("Nav Life Insurance").interactable);
		ClosePanel();
		// After ClosePanel the back button is pressed once more, with the 1.5 s wait used after
		// the other scene-changing presses.
		Press(HqButton("backButton"));
		Host.Seconds(1.5f);
	}

	// The timer a training row shows.
	static string Timer(TG_HqTrainingItem row)
	{
		// The first timer text that is active, or "hidden" when none is.
		Text shown = Array.Find(row.levelTimerText, t => t.gameObject.activeSelf);
		return shown == null ? "hidden" : shown.text;
	}

	// The one of the scene (prefabs are not).
	public static T Live<T>(string name = null) where T : Component
	{
		// Prefabs sit under inactive holders, so activeInHierarchy leaves them out. A null name
		// matches any object, and First throws when nothing matches.
		return System.Linq.Enumerable.First(Host.Live<T>(), c => c.gameObject.activeInHierarchy && (name == null || c.name == name));
	}

	static Button HqButton(string name)
	{
		// Only buttons placed directly under the headquarters canvas count, so same-named buttons
		// on other screens are passed over. First throws if none is found.
		return System.Linq.Enumerable.First(Host.Live<Button>(), b => b.name == name && b.transform.parent == TG_HqManager.instance.hqScreenCanvas.transform);
	}

	static TG_HqTrainingItem OpenTraining()
	{
		Press(HqButton("Nav Training Center"));
		Host.Seconds(2f);
		// Two seconds for the panel to open; trainingUI[0] is the row for hero1.
		return Live<TG_HqTraining>().trainingUI[0];
	}

	static void ClosePanel()
	{
		Press(HqButton("backButton"));
		// Two seconds for the panel to close, matching the wait in OpenTraining.
		Host.Seconds(2f);
	}
}
