// The outside services as a player meets them: sign-in, leaderboard, game service panel, Facebook, saving
// and loading, the update prompt, fades, sound, analytics and push. Starts from a new phone (its own data
// folder) with Scenes.Start().
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Session
{
	public static void Services()
	{
		string phone = Environment.GetEnvironmentVariable("TG_DATA_PATH");
		Host.Quit();
		ServiceNewPhone();
		Scenes.Start();
		Host.Seconds(1f);
		TG_MobileManager mobile = TG_MobileManager.instance;
		Console.WriteLine("Job 29 Transitions: faded from \"" + TG_Transition.instance.lastScene + "\" into " + SceneManager.GetActiveScene().name);

		// Sign-in starts by itself on the first start, through the connection check against the game's server.
		Console.WriteLine("Job 22 Game service: signed in at start " + mobile.connected + " as " + mobile.playerName + " (" + mobile.playerID + ")");
		TG_StaticVars vars = TG_StaticVars.instance;
		ScreenPlay.Click(ScreenPlay.Field<Button>(vars.newsScreen, "closeButton"));
		Host.Seconds(1f);
		ScreenPlay.Click(vars.dailyRewardScreen.closeButton);
		ScreenPlay.Click(vars.mainMenuBar.settingButton.GetComponent<Button>());
		ScreenPlay.Click(vars.settingScreen.logoutButton);
		Host.Frames(2);
		ScreenPlay.Click(vars.settingScreen.back);
		TG_PlayGamesUI playGames = vars.playGamesUI;
		ScreenPlay.Click(ScreenPlay.Field<Button>(playGames, "playServiceButton"));
		bool checking = vars.checkInternetScreen.activeSelf;
		Host.Seconds(1f);
		Console.WriteLine("Job 22 Game service: logged out in the settings, the service button signs in (connection check shown " + checking + "): signed in " + mobile.connected + " as " + mobile.playerName + ", panel open " + playGames.playgamesPanel.activeSelf);
		ScreenPlay.Click(ScreenPlay.Field<Button>(playGames, "playServiceButton"));
		Console.WriteLine("Job 22 Game service: panel open " + playGames.playgamesPanel.activeSelf + ", name shown \"" + ScreenPlay.Field<Text>(playGames, "playerName").text + "\"");
		ScreenPlay.Click(ScreenPlay.Field<Button>(playGames, "achievementButton"));
		ScreenPlay.Click(ScreenPlay.Field<Button>(playGames, "closeButton"));

		// Other players' scores on the game service; the player's own comes from a run, whose challenges
		// screen submits it.
		string board = mobile.androidLeaderBoardID;
		UM_Player friend = new UM_Player("friend-1", "Friend One");
		UM_GameServiceManager.Friends.Clear();
		UM_GameServiceManager.Friends.Add(friend);
		UM_GameServiceManager.PostScore(board, new UM_Player("rival-1", "Rival One"), 900);
		UM_GameServiceManager.PostScore(board, friend, 150);
		Console.WriteLine("Job 22 Game service: UIs shown [" + string.Join(", ", UM_GameServiceManager.ShownUIs) + "]");
		ScreenPlay.ToResults();
		ScreenPlay.Click(vars.resultScreen.playButton);
		Host.Seconds(1.5f);
		vars = TG_StaticVars.instance;
		ScreenPlay.Click(vars.mainMenuBar.leaderboardButtonObject.GetComponent<Button>());
		Host.Frames(3);
		TG_LeaderboardScreen leaderboard = vars.leaderboardScreen;
		Console.WriteLine("Job 21 Leaderboard: global " + ServiceRows(leaderboard));
		ScreenPlay.Click(ScreenPlay.Field<Button>(leaderboard, "friendButton"));
		Host.Frames(3);
		Console.WriteLine("Job 21 Leaderboard: friends " + ServiceRows(leaderboard));
		ScreenPlay.Click(ScreenPlay.Field<Button>(leaderboard, "backButton"));
		Host.Frames(2);

		// Facebook: the menu's button opens the panel. The ranking is read again (a second press of the
		// log-in button) once the server has the best distance that the log-in posted.
		FB.LocalUser = new FBUser("1000", "Local Player");
		FB.Friends = new System.Collections.Generic.List<FBUser> { new FBUser("2001", "Ann"), new FBUser("2002", "Bo") };
		GameServer.BestDistances["2001"] = "350";
		ScreenPlay.Click(vars.mainMenuBar.fbButtonObject.GetComponent<Button>());
		GameObject panel = vars.facebookPanel;
		TG_FacebookController facebook = TG_FacebookController.instance;
		ScreenPlay.Click(ServicePanelButton(panel, "LoginButton"));
		ServiceWait(() => facebook.doneLoadingData && GameServer.BestDistances.ContainsKey("1000"));
		ScreenPlay.Click(ServicePanelButton(panel, "LoginButton"));
		ServiceWait(() => facebook.doneLoadingData);
		Console.WriteLine("Job 23 Facebook: panel shown " + panel.activeSelf + ", logged in as " + facebook.myData.name + ", ranked " + string.Join(", ", facebook.friendDatas.Select(d => d.name + " " + d.score + "m")));
		Console.WriteLine("Job 23 Facebook: best distance on the game's server " + GameServer.BestDistances["1000"] + " (best run " + TG_Statistic.instance.distanceBest + ")");
		int coins = TG_Statistic.instance.coinWallet;
		ScreenPlay.Click(ServicePanelButton(panel, "ShareButton"));
		ScreenPlay.Click(ServicePanelButton(panel, "InviteButton"));
		Host.Seconds(2f);
		Console.WriteLine("Job 23 Facebook: shares " + FB.SharesDone + ", share bonus given " + facebook.GetBonusStatus() + ", bonus screen " + vars.shareBonusScreen.gameObject.activeSelf + " (wallet " + coins + " -> " + TG_Statistic.instance.coinWallet + "), invites " + FB.InvitesDone);

		// Sound, through the settings' sound button.
		TG_SoundManager sound = TG_SoundManager.instance;
		Console.WriteLine("Job 30 Sound: music playing " + sound.musicSource.isPlaying + ", volume " + sound.musicSource.volume);
		ScreenPlay.Click(vars.mainMenuBar.settingButton.GetComponent<Button>());
		ScreenPlay.Click(vars.settingScreen.soundOn);
		Console.WriteLine("Job 30 Sound: muted: sound on " + sound.isSoundOn + ", music volume " + sound.musicSource.volume);
		ScreenPlay.Click(vars.settingScreen.back);

		// Push: at start the device id went to the game's server.
		ServiceWait(() => GameServer.DeviceIds.ContainsKey(UM_NotificationController.DeviceId));
		Console.WriteLine("Job 32 Push: server knows device " + UM_NotificationController.DeviceId + " (" + GameServer.DeviceIds[UM_NotificationController.DeviceId] + "), kept as " + mobile.oldDeviceID);

		// The menu's hero button fades to the hero selection; its back button fades back, and the menu
		// checks for an update, the server having a new version.
		GameServer.CurrentVersion = "1.1.0";
		ScreenPlay.Click(vars.mainMenuBar.heroButton.GetComponent<Button>());
		Host.Seconds(TG_Transition.instance.fadeDuration / 2);
		Console.WriteLine("Job 29 Transitions: half-way the fade is at alpha " + TG_Transition.instance.GetComponent<Image>().color.a.ToString("0.00") + " in " + SceneManager.GetActiveScene().name);
		Host.Seconds(1.5f);
		Console.WriteLine("Job 29 Transitions: loaded " + SceneManager.GetActiveScene().name + " from " + TG_Transition.instance.lastScene + ", overlay shown " + TG_Transition.instance.GetComponent<Image>().enabled);
		ScreenPlay.Click(TG_HeroSelectionScreen.instance.contentScroll.backButton);
		Host.Seconds(1.5f);

		// Already signed in, the new scene checks for an update.
		ServiceWait(() => TG_StaticVars.instance.updateScreen.gameObject.activeSelf);
		TG_UpdateScreen update = TG_StaticVars.instance.updateScreen;
		Console.WriteLine("Job 27 Update: prompt " + update.gameObject.activeSelf + " \"" + update.updateText.text + "\", can dismiss " + update.noUpdate.gameObject.activeSelf);
		ScreenPlay.Click(update.downloadUpdate);
		Console.WriteLine("Job 27 Update: download opens " + Application.lastOpenedURL);
		ScreenPlay.Click(update.noUpdate);
		GameServer.CurrentVersion = null;

		Console.WriteLine("Job 31 Analytics: Google hits " + SA.Analytics.Google.Manager.Hits.Count + " [" + string.Join("; ", SA.Analytics.Google.Manager.Hits.Take(4)) + "], AppsFlyer events " + AppsFlyer.events.Count + " [" + string.Join("; ", AppsFlyer.events.Take(4).Select(e => e.name)) + "]");

		Host.Quit();
		Environment.SetEnvironmentVariable("TG_DATA_PATH", phone);
	}

	static void ServiceNewPhone()
	{
		Environment.SetEnvironmentVariable("TG_DATA_PATH", Path.Combine(Path.GetTempPath(), "tg_session", Guid.NewGuid().ToString("N")));
	}

	static string ServiceRows(TG_LeaderboardScreen leaderboard)
	{
		return string.Join(", ", leaderboard.leaderboardContents.Where(r => r.gameObject.activeSelf)
			.Select(r => "#" + r.rankText.text + " " + r.nameText.text + " " + r.scoreText.text + (r.nameText.color == Color.red ? " (red)" : "")));
	}

	// Frames until the condition holds (a request to the game's server answers in the background), at most 500 frames.
	public static void ServiceWait(Func<bool> condition)
	{
		for (int i = 0; i < 500 && !condition(); i++)
		{
			System.Threading.Thread.Sleep(2);
			Host.Frame();
		}
	}

	public static Button ServicePanelButton(GameObject panel, string name)
	{
		for (int i = 0; i < panel.transform.childCount; i++)
			if (panel.transform.GetChild(i).name == name) return panel.transform.GetChild(i).GetComponent<Button>();
		return null;
	}

	// Job 26 on the phone that played the runs and the headquarters: the player quits, starts the game again a
	// couple of seconds later, signs in and quits; then a new phone signs in.
	public static void SaveLoad()
	{
		string phone = Environment.GetEnvironmentVariable("TG_DATA_PATH");
		string before = SaveLoadProgress();
		float timer = TG_DataFunction.instance.gameData.dailyRewardTime;
		Host.Quit();
		System.Diagnostics.Stopwatch closed = System.Diagnostics.Stopwatch.StartNew();
		System.Threading.Thread.Sleep(2000);
		double closedSeconds = closed.Elapsed.TotalSeconds;
		Scenes.Start();
		Console.WriteLine("Job 26 Save/load: before the quit " + before);
		Console.WriteLine("Job 26 Save/load: after a start   " + SaveLoadProgress());
		Console.WriteLine("Job 26 Save/load: daily reward timer " + timer.ToString("0.0") + " s at the quit, " + TG_DataFunction.instance.gameData.dailyRewardTime.ToString("0.0")
			+ " s after " + closedSeconds.ToString("0.0") + " s closed and " + Time.realtimeSinceStartup.ToString("0.0") + " s running");

		// Signing in loads the progress kept online; the quit saves it there.
		int wallet = TG_Statistic.instance.coinWallet;
		ScreenPlay.Click(ScreenPlay.Field<Button>(TG_StaticVars.instance.playGamesUI, "playServiceButton"));
		Host.Seconds(2f);
		TG_MobileManager mobile = TG_MobileManager.instance;
		Console.WriteLine("Job 26 Save/load: signed in " + mobile.connected + " as " + mobile.playerID + ", progress loaded online: wallet " + wallet + " -> " + TG_Statistic.instance.coinWallet);
		string playerID = mobile.playerID;
		string saved = GameServer.SavedData[playerID];
		wallet = TG_Statistic.instance.coinWallet;
		Host.Quit();
		ServiceWait(() => GameServer.SavedData[playerID] != saved);

		// A new phone: sign-in brings the progress back from the game's server.
		ServiceNewPhone();
		Scenes.Start();
		// The first start signs in by itself; otherwise the game service button does.
		if (!TG_MobileManager.instance.connected) ScreenPlay.Click(ScreenPlay.Field<Button>(TG_StaticVars.instance.playGamesUI, "playServiceButton"));
		ServiceWait(() => TG_Statistic.instance.coinWallet == wallet);
		Console.WriteLine("Job 26 Save/load: new phone, signed in " + TG_MobileManager.instance.connected + ", wallet loaded online " + TG_Statistic.instance.coinWallet + " (saved by the quit: " + wallet + ")");
		Host.Quit();
		Environment.SetEnvironmentVariable("TG_DATA_PATH", phone);
	}

	static string SaveLoadProgress()
	{
		TG_HqManager hq = TG_HqManager.instance;
		return "wallet " + TG_Statistic.instance.coinWallet + ", heroes " + string.Join(" ", TG_CostumeManager.instance.allCostumes.Where(c => !c.isLocked).Select(c => c.id))
			+ ", sound on " + TG_SoundManager.instance.isSoundOn + ", language " + TG_LanguageManager.instance.languageID
			+ ", training levels " + string.Join(" ", hq.trainingManger.trainingDatas.Select(t => t.currentLevel))
			+ ", power-up levels " + string.Join(" ", hq.powerupManager.powerupData.Select(p => p.currentLevel));
	}
}
