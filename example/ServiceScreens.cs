// The host's part of the "InGame" scene: the screens of the outside services (leaderboard, game service,
// Facebook, update), as the scene file holds them, with blank placeholders for art.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ServiceScreens(TG_StaticVars vars)
	{
		Transform canvas = Placeholder.Make<RectTransform>("ServiceCanvas", null, true);

		// The connection check asks the game's server stand-in, never an outside address.
		Placeholder.Make<TG_TestConnection>("TestConnection").testURL = GameServer.Start();
		vars.checkInternetScreen = Placeholder.Make<Image>("CheckInternetScreen", canvas, true).gameObject;
		vars.checkInternetScreen.SetActive(false);

		// The leaderboard: rows made from the content prefab; hidden until FadeIn.
		TG_LeaderboardItem row = Placeholder.Prefab<TG_LeaderboardItem>("LeaderboardItem", PrefabHolder());
		row.gameObject.AddComponent<RectTransform>();
		Placeholder.Fill(row);
		TG_LeaderboardScreen leaderboard = Placeholder.Make<TG_LeaderboardScreen>("LeaderboardScreen", canvas, true);
		SetServiceField(leaderboard, "contentPrefab", row.gameObject);
		SetServiceField(leaderboard, "maxPlayer", 10);
		SetServiceField(leaderboard, "scrollSpeed", 300f);
		Placeholder.Fill(leaderboard);
		leaderboard.gameObject.SetActive(false);
		vars.leaderboardScreen = leaderboard;

		// The game service button of the menu with its panel (shut).
		TG_PlayGamesUI playGames = Placeholder.Make<TG_PlayGamesUI>("PlayGamesUI", canvas, true);
		Placeholder.Fill(playGames);
		playGames.playgamesPanel.SetActive(false);
		vars.playGamesUI = playGames;

		// The Facebook panel: its buttons call the loader scene's controller, as their click events hold it.
		vars.facebookPanel = Placeholder.Make<Image>("FacebookPanel", canvas, true).gameObject;
		FacebookButton(vars.facebookPanel, "LoginButton", () => TG_FacebookController.instance.LoginFB());
		FacebookButton(vars.facebookPanel, "ShareButton", () => TG_FacebookController.instance.FBShare());
		FacebookButton(vars.facebookPanel, "InviteButton", () => TG_FacebookController.instance.FBInvite());
		FacebookButton(vars.facebookPanel, "LogoutButton", () => TG_FacebookController.instance.FBLogout());
		vars.facebookPanel.SetActive(false);
		// The menu's Facebook button shows the panel, as its click event holds it.
		vars.mainMenuBar.fbButtonObject.GetComponent<Button>().onClick.AddListener(() => vars.facebookPanel.SetActive(true));

		// The boards with the friends' pictures along the run.
		if (vars.prefabPapanFoto == null)
		{
			TG_Papan papan = Placeholder.Prefab<TG_Papan>("PapanFoto", PrefabHolder());
			Placeholder.Fill(papan);
			vars.prefabPapanFoto = papan.gameObject;
		}

		TG_UpdateScreen update = Placeholder.Make<TG_UpdateScreen>("UpdateScreen", canvas, true);
		Placeholder.Fill(update);
		update.gameObject.SetActive(false);
		vars.updateScreen = update;
	}

	static void FacebookButton(GameObject panel, string name, UnityEngine.Events.UnityAction onClick)
	{
		Button button = Placeholder.Make<Button>(name, panel.transform, true);
		button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(onClick);
	}

	// A serialized private field, as the inspector sets it.
	static void SetServiceField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
