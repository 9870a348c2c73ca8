// The host's part: the scenes between runs (hero selection, hostages, headquarters), set up the way their
// scene files hold them, with blank placeholders for art.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The layout group on a scroll's content: Unity lays the cards out in a row, one spacing apart.
	public class CardRow : MonoBehaviour
	{
		public float spacing = 10f;

		void LateUpdate()
		{
			for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = new Vector3(i * spacing, 0, 0);
		}
	}

	// The billing settings' products: all heroes, each hero (TG_Costume.inappID) and the bank's packs (consumables).
	static void Products()
	{
		var products = UltimateMobileSettings.Instance.InAppProducts;
		string[] ids = { "unlockAll", "hero2", "hero3", "hero4", "hero5", "hero6" };
		for (int i = 0; i < ids.Length + Packs.Length; i++)
		{
			string id = i < ids.Length ? ids[i] : Packs[i - ids.Length];
			if (UltimateMobileSettings.Instance.GetProductById(id) != null) continue;
			float price = i == 0 ? 4.99f : i < ids.Length ? 0.99f : 1.99f;
			products.Add(new UM_InAppProduct { id = id, IsConsumable = i >= ids.Length, CurrencyCode = "USD", ActualPriceValue = price, AndroidId = id.ToLowerInvariant(), LocalizedPrice = "$" + price });
		}
	}

	public static readonly string[] Packs = { "coins_small", "coins_medium", "coins_large", "gems_small", "gems_medium", "gems_large" };

	// The Bank: a button a pack, whose click event calls the loader scene's in-app manager.
	static GameObject BankPanel(Transform prefabs)
	{
		Transform bank = Panel<RectTransform>("Bank", prefabs);
		foreach (string id in Packs) UI<Button>(id, bank).onClick.AddListener(() => TG_InAppManager.instance.PurchaseProduct(id));
		return bank.gameObject;
	}

	static void SelectHero()
	{
		SceneCamera();
		TG_HeroSelectionScreen screen = Placeholder.Make<TG_HeroSelectionScreen>("HeroSelectionScreen", null, true);
		screen.contentScroll = Placeholder.Make<TG_ContentScroll>("Content", screen.transform, true);
		Scroll(screen.contentScroll, screen.transform);
		Placeholder.Activate();
	}

	static void SelectHostage()
	{
		SceneCamera();
		TG_HostageSelectionScreen screen = Placeholder.Make<TG_HostageSelectionScreen>("HostageSelectionScreen", null, true);
		TG_ContentScrollHostage scroll = Placeholder.Make<TG_ContentScrollHostage>("Content", screen.transform, true);
		scroll.differentScene = true;
		Scroll(scroll, screen.transform);
		Placeholder.Activate();
	}

	// A scroll's content holds only the cards: its texts and buttons sit beside it on the screen.
	static void Scroll(MonoBehaviour scroll, Transform screen)
	{
		scroll.gameObject.AddComponent<CardRow>();
		Placeholder.Fill(scroll);
		((Text)scroll.GetType().GetField("heroDescText").GetValue(scroll)).gameObject.AddComponent<I2.Loc.Localize>();
		while (scroll.transform.childCount > 0) scroll.transform.GetChild(0).SetParent(screen, false);
	}

	public static readonly string[] HqBuildings = { "Hall of Heroes", "Training Center", "Powerup Center", "Item Shop", "Bank", "Life Insurance" };
	public static readonly string[] HqPowerups = { "Super Motor", "Coin Drone", "Yellow Bird", "Jumping Horsey", "Shooting Drone", "Teleporting Ufo" };

	static void Headquarter()
	{
		SceneCamera().gameObject.AddComponent<TG_CameraFollowCursor>();
		Transform prefabs = PrefabHolder();
		TG_HqScreenCanvas canvas = Placeholder.Make<TG_HqScreenCanvas>("HqScreenCanvas", null, true);
		var panels = new TG_HqScreenCanvas.UiPanel[HqBuildings.Length];
		for (int i = 0; i < panels.Length; i++)
		{
			string name = HqBuildings[i];
			GameObject prefab = i == 1 ? TrainingPanel(prefabs) : i == 2 ? PowerupPanel(prefabs) : i == 4 ? BankPanel(prefabs) : i == 0 ? null : Panel<RectTransform>(name, prefabs).gameObject;
			panels[i] = new TG_HqScreenCanvas.UiPanel { name = name, prefab = prefab, buildingInfo = name, localizeID = name,
				titleText = UI<Text>("Title " + name, canvas.transform), navButton = UI<Button>("Nav " + name, canvas.transform) };
		}
		typeof(TG_HqScreenCanvas).GetField("uiPanel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(canvas, panels);
		Text info = UI<Text>("BuildingInfo", canvas.transform);
		info.gameObject.AddComponent<I2.Loc.Localize>();
		typeof(TG_HqScreenCanvas).GetField("buildingInfoText", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(canvas, info);
		Placeholder.Fill(canvas);
		Placeholder.Activate();
	}

	static T UI<T>(string name, Transform parent) where T : Component
	{
		return Placeholder.Make<T>(name, parent, true);
	}

	static T Panel<T>(string name, Transform prefabs) where T : Component
	{
		Component panel = Placeholder.Prefab<RectTransform>(name, prefabs);
		return panel.GetComponent<T>() ?? panel.gameObject.AddComponent<T>();
	}

	// The Training Center: a row prefab (three level pips with their timers) that the panel lists per hero.
	static GameObject TrainingPanel(Transform prefabs)
	{
		TG_HqTrainingItem row = Panel<TG_HqTrainingItem>("TrainingItem", prefabs);
		row.levelImage = new Image[3];
		row.levelTimerText = new Text[3];
		for (int j = 0; j < 3; j++)
		{
			row.levelImage[j] = UI<Image>("Level " + j, row.transform);
			row.levelTimerText[j] = UI<Text>("Timer " + j, row.transform);
		}
		Placeholder.Fill(row);
		TG_HqTraining training = Panel<TG_HqTraining>("Training Center", prefabs);
		training.panelPrefab = row.gameObject;
		training.contentHolder = UI<RectTransform>("Content", training.transform);
		Placeholder.Fill(training);
		return training.gameObject;
	}

	// The Powerup Center: one row per power-up, in the power-up order, five level pips each.
	static GameObject PowerupPanel(Transform prefabs)
	{
		TG_HqPowerup panel = Panel<TG_HqPowerup>("Powerup Center", prefabs);
		panel.powerupItems = new TG_HqPowerup.PowerupUI[HqPowerups.Length];
		for (int i = 0; i < HqPowerups.Length; i++)
		{
			Transform row = UI<RectTransform>(HqPowerups[i], panel.transform);
			var item = new TG_HqPowerup.PowerupUI { name = HqPowerups[i], iconSprite = Placeholder.BlankSprite(), iconImage = UI<Image>("Icon", row),
				nameText = UI<Text>("Name", row), descText = UI<Text>("Desc", row), level = new Image[5], upgradeButton = UI<Button>("Upgrade", row),
				valueText = UI<Text>("Value", row), gemIcon = UI<Image>("Gem", row).gameObject, coinIcon = UI<Image>("Coin", row).gameObject };
			for (int j = 0; j < 5; j++) item.level[j] = UI<Image>("Level " + j, row);
			panel.powerupItems[i] = item;
		}
		Placeholder.Fill(panel);
		return panel.gameObject;
	}
}
