// The outside services through the game's own code: sign-in, leaderboard, game service panel, Facebook,
// saving and loading, the update prompt, fades, sound, analytics and push.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts the game through Game.Start, drives the service code through its own buttons
/// and methods, and ends with NoServiceErrors, which fails only on logged errors that name one of
/// the serviceTypes below. Tests that change GameServer, FB, the culture or the device id set them
/// back, some in finally blocks, so later tests start from the same state.
/// </summary>
public class ServiceTests
{
	[Fact]
	public void Job21_Leaderboard_RanksSubmittedScoresGlobalAndFriendsWithOwnRowRed()
	{
		Game.Start();
		TG_MobileManager mobile = TG_MobileManager.instance;
		// Most board checks below need a connected player, so the sign-in comes before any score
		// is posted or shown.
		SignIn();
		UM_Player friend = new UM_Player("friend-1", "Friend One");
		UM_GameServiceManager.Friends.Clear();
		UM_GameServiceManager.Friends.Add(friend);
		// The rival is posted straight to the board but is not in Friends, so it must show on the
		// global tab and be missing from the friends tab.
		UM_GameServiceManager.PostScore(mobile.androidLeaderBoardID, new UM_Player("rival-1", "Rival One"), 900);
		UM_GameServiceManager.PostScore(mobile.androidLeaderBoardID, friend, 150);
		// The player's own score goes through the game's SubmitScore and is shown under the name
		// "Player", as the rows below expect.
		mobile.SubmitScore(420);

		Click(TG_StaticVars.instance.mainMenuBar.leaderboardButtonObject.GetComponent<Button>());
		Host.Frames(3);
		TG_LeaderboardScreen screen = TG_StaticVars.instance.leaderboardScreen;
		Assert.True(screen.gameObject.activeSelf);
		// Rows are ordered by score, highest first, with the rank in front: 900, 420, 150 give
		// ranks 1, 2 and 3.
		Assert.Equal(new[] { "1 Rival One 900", "2 Player 420", "3 Friend One 150" }, Rows(screen));
		// The own row is the second one here, so red at index 1 and white at index 0 show the
		// colour follows the player and not the row's position.
		Assert.Equal(Color.red, screen.leaderboardContents[1].nameText.color);
		Assert.Equal(Color.white, screen.leaderboardContents[0].nameText.color);

		Click(ScreenPlay.Field<Button>(screen, "friendButton"));
		Host.Frames(3);
		// The friends tab keeps only the player and the friends, so the ranks are counted again
		// from 1 and the own row moves to index 0.
		Assert.Equal(new[] { "1 Player 420", "2 Friend One 150" }, Rows(screen));
		Assert.Equal(Color.red, screen.leaderboardContents[0].nameText.color);

		// A new score since: the global tab shows one row more, in one set of rows with none left hidden beside it.
		UM_GameServiceManager.PostScore(mobile.androidLeaderBoardID, new UM_Player("rival-2", "Rival Two"), 600);
		Click(ScreenPlay.Field<Button>(screen, "globalButton"));
		Host.Frames(3);
		Assert.Equal(new[] { "1 Rival One 900", "2 Rival Two 600", "3 Player 420", "4 Friend One 150" }, Rows(screen));
		// Rows only lists active rows, so this count also catches hidden rows left over from the
		// earlier tabs: four scores must give exactly four row objects.
		Assert.Equal(4, screen.leaderboardContents.Count);

		Click(ScreenPlay.Field<Button>(screen, "backButton"));
		Host.Frames(2);
		Assert.False(screen.gameObject.activeSelf);
		UM_GameServiceManager.Friends.Clear();
		NoServiceErrors();
	}

	[Fact]
	public void Job22_GameService_ButtonSignsInThenOpensPanelWithAchievements()
	{
		Game.Start();
		TG_MobileManager mobile = TG_MobileManager.instance;
		mobile.Disconnect();
		TG_PlayGamesUI ui = TG_StaticVars.instance.playGamesUI;

		Click(ScreenPlay.Field<Button>(ui, "playServiceButton"));
		// The connection screen shows as soon as the button is pressed, before the one second of
		// sign-in below has passed.
		Assert.True(TG_StaticVars.instance.checkInternetScreen.activeSelf);
		Host.Seconds(1f);
		Assert.True(mobile.connected);
		Assert.Equal("local-player", mobile.playerID);
		Assert.False(TG_StaticVars.instance.checkInternetScreen.activeSelf);
		// The first press only signs in; the panel opens on the next press, once the player is
		// connected.
		Assert.False(ui.playgamesPanel.activeSelf);

		Click(ScreenPlay.Field<Button>(ui, "playServiceButton"));
		Assert.True(ui.playgamesPanel.activeSelf);
		Assert.Equal("Player", ScreenPlay.Field<Text>(ui, "playerName").text);
		// The open panel stops game time, and closing it must set the time scale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Click(ScreenPlay.Field<Button>(ui, "achievementButton"));
		Assert.Contains("achievements", UM_GameServiceManager.ShownUIs);
		Click(ScreenPlay.Field<Button>(ui, "closeButton"));
		Assert.False(ui.playgamesPanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// A completed challenge unlocks its achievement, as the challenges screen calls it.
		TG_Challenge challenge = TG_ChallengeManager.instance.allChallenges[0];
		challenge.androidAchievementID = "achievement-0";
		// SubmitAchievementComplete is called directly, as the challenges screen does, so the list
		// of unlocked achievements must hold exactly this one id.
		challenge.SubmitAchievementComplete();
		Assert.Equal(new[] { "achievement-0" }, UM_GameServiceManager.UnlockedAchievements);
		NoServiceErrors();
	}

	[Fact]
	public void Job23_Facebook_LogsInLoadsFriendsPostsBestDistanceSharesAndInvites()
	{
		Game.Start();
		FB.LocalUser = new FBUser("1000", "Local Player");
		FB.Friends = new List<FBUser> { new FBUser("2001", "Ann"), new FBUser("2002", "Bo") };
		GameServer.BestDistances["2001"] = "350";
		GameServer.BestDistances["2002"] = "80";
		// A best distance as runs make it, not a whole number.
		TG_Statistic.instance.distanceBest = 500.5f;
		GameObject panel = TG_StaticVars.instance.facebookPanel;
		TG_FacebookController facebook = TG_FacebookController.instance;

		Click(Session.ServicePanelButton(panel, "LoginButton"));
		Session.ServiceWait(() => facebook.doneLoadingData && GameServer.BestDistances.ContainsKey("1000"));
		Assert.True(facebook.GetLoginStatus());
		Assert.Equal("Local Player", facebook.myData.name);
		// The ids are the player's own id first, then the friends in the order of FB.Friends,
		// joined by commas.
		Assert.Equal("1000,2001,2002", facebook.allIds);
		// The best distance is stored as text with its fraction: 500.5 stays "500.5" and is not
		// rounded to a whole number.
		Assert.Equal("500.5", GameServer.BestDistances["1000"]);
		Assert.Equal(2, TG_StaticVars.instance.papans.Count);
		// Logged in, the button reads the data again: the ranking read after the player's own best reached the server.
		Click(Session.ServicePanelButton(panel, "LoginButton"));
		// A second press while logged in clears doneLoadingData at once, so the wait below only
		// ends after a fresh load.
		Assert.False(facebook.doneLoadingData);
		Session.ServiceWait(() => facebook.doneLoadingData);
		// The ranking joins each name with its score, highest first: 500.5, 350 and 80.
		Assert.Equal(new[] { "Local Player 500.5", "Ann 350", "Bo 80" }, facebook.friendDatas.Select(d => d.name + " " + d.score));
		// A phone that writes decimals with a comma sends and reads the same best distances.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// The French culture writes decimals with a comma, so a culture-dependent float conversion
		// would send "500,5" or misread "350".
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
		try
		{
			Click(Session.ServicePanelButton(panel, "LoginButton"));
			Session.ServiceWait(() => facebook.doneLoadingData);
			// The extra half second lets the upload of the own best reach the server after the
			// data has been loaded.
			Host.Seconds(0.5f);
			Assert.Equal("500.5", GameServer.BestDistances["1000"]);
			// Read back under the comma culture, the distances must still parse to the same
			// floats.
			Assert.Equal(new[] { 500.5f, 350f, 80f }, facebook.friendDatas.Select(d => d.script.realDistance));
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}

		Click(Session.ServicePanelButton(panel, "ShareButton"));
		Click(Session.ServicePanelButton(panel, "InviteButton"));
		Host.Seconds(0.5f);
		Assert.Equal(1, FB.SharesDone);
		// The share alone sets the bonus status; the invite is counted on its own in InvitesDone.
		Assert.True(facebook.GetBonusStatus());
		Assert.Equal(1, FB.InvitesDone);
		GameServer.Clear();
		FB.Friends = new List<FBUser>();
		NoServiceErrors();
	}

	[Fact]
	public void Job26_SaveLoad_QuitAndStartKeepLastingProgressSettingsAndUpgrades()
	{
		Game.Start();
		// The asserted wallet of 250 after the restart depends on the starting coins, these 750
		// and the price of the Coin Drone upgrade, so changing either of them changes that number.
		TG_Statistic.instance.coinWallet += 750;
		TG_HqManager.instance.powerupManager.UpgradePowerup("Coin Drone");
		TG_Statistic.instance.gem = 7;
		TG_Statistic.instance.distanceBest = 640;
		// distanceCurrent is not kept across a start; only the lasting values below come back.
		TG_Statistic.instance.distanceCurrent = 120;
		TG_CostumeManager.instance.allCostumes[3].isLocked = false;
		TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.allCostumes[3];
		TG_HostageManager.instance.allHostages[1].isLocked = false;
		TG_GameManager.instance.tutorialOn = false;
		TG_SoundManager.instance.MuteAll();
		TG_LanguageManager.instance.SetManualLanguage("Indonesian");
		TG_DataFunction.instance.gameData.giftTime = 3600;

		// The quit saves.
		Game.Start(again: true);
		Assert.True(TG_SaveLoad.isDataLoaded);
		Assert.Equal(250, TG_Statistic.instance.coinWallet);
		Assert.Equal(12f, TG_HqManager.instance.powerupManager.GetPowerupValue("Coin Drone"));
		Assert.Equal(7, TG_Statistic.instance.gem);
		Assert.Equal(640, TG_Statistic.instance.distanceBest);
		Assert.Equal(0, TG_Statistic.instance.distanceCurrent);
		Assert.False(TG_CostumeManager.instance.allCostumes[3].isLocked);
		Assert.Equal("hero2", TG_CostumeManager.instance.selectedCostume.id);
		Assert.False(TG_HostageManager.instance.allHostages[1].isLocked);
		Assert.True(TG_HostageManager.instance.allHostages[2].isLocked);
		Assert.False(TG_GameManager.instance.tutorialOn);
		Assert.False(TG_SoundManager.instance.isSoundOn);
		// Muting is checked on the music source's volume as well as on the flag, so the loaded
		// setting has to be applied to the audio too.
		Assert.Equal(0f, TG_SoundManager.instance.musicSource.volume);
		Assert.Equal("Indonesian", TG_LanguageManager.instance.languageID);
		// The gift timer is saved at 3600 and counts down by the few seconds that pass across the
		// restart, which is why a range is used.
		Assert.InRange(TG_DataFunction.instance.gameData.giftTime, 3590f, 3600f);
		// The loaded costume choice must reach the character controller, not only the costume
		// manager.
		Assert.Equal("hero2", TG_PlayerManager.instance.mainCharControl.costume.id);
		NoServiceErrors();
	}

	[Fact]
	public void SaveLoad_SignInOnANewPhoneLoadsTheOnlineProgress()
	{
		GameServer.Clear();
		Game.Start();
		SignIn();
		TG_Statistic.instance.coinWallet = 777;
		TG_CostumeManager.instance.allCostumes[4].isLocked = false;
		// The quit saves online too.
		string saved = GameServer.SavedData.GetValueOrDefault("local-player");
		Host.Quit();
		Session.ServiceWait(() => GameServer.SavedData.GetValueOrDefault("local-player") != saved);

		// A new phone: an empty data folder, the same game server.
		Environment.SetEnvironmentVariable("TG_DATA_PATH", Path.Combine(Path.GetTempPath(), "tg_tests", Guid.NewGuid().ToString("N")));
		Scenes.Start();
		SignIn();
		// The online data arrives some time after the sign-in, so the test waits for the wallet to
		// change before checking it.
		Session.ServiceWait(() => TG_Statistic.instance.coinWallet == 777);
		Assert.Equal(777, TG_Statistic.instance.coinWallet);
		Assert.False(TG_CostumeManager.instance.allCostumes[4].isLocked);
		GameServer.Clear();
		NoServiceErrors();
	}

	[Fact]
	public void SaveLoad_CorruptFileIsReportedAndNeverSavedOver()
	{
		Game.Start();
		Host.Quit();
		string file = Path.Combine(Application.persistentDataPath, "data.tg");
		// Any bytes that cannot be read as saved data will do; the test only needs the load to
		// fail.
		byte[] corrupt = { 1, 2, 3, 4, 5, 6, 7, 8 };
		File.WriteAllBytes(file, corrupt);

		Scenes.Start();
		Assert.False(TG_SaveLoad.isDataLoaded);
		// A failed load is shown to the player in a native dialog with this title, and the stats
		// keep their defaults, so the wallet is 0.
		Assert.Equal("Load Data Failed !", MobileNativeDialog.LastTitle);
		Assert.Equal(0, TG_Statistic.instance.coinWallet);

		// Save before a load refuses: the scene's own save and the quit's leave the file as it was.
		TG_Statistic.instance.coinWallet = 100;
		// The scene load triggers the game's own save a second later, and the quit saves again;
		// both must leave the file as it was.
		ReloadInGame();
		Host.Quit();
		// The file must still hold the same eight bytes, so nothing was written over the
		// unreadable data.
		Assert.Equal(corrupt, File.ReadAllBytes(file));
		NoServiceErrors();
	}

	[Fact]
	public void SaveLoad_TimersCountDownInRealTimeToExactlyZeroAlsoWhileTheGameIsClosed()
	{
		Game.Start();
		TG_GameData data = TG_DataFunction.instance.gameData;
		data.dailyRewardTime = 2f;
		data.giftTime = 1f;
		data.skipTime = 0.5f;
		// With the time scale at 0, game time stops, so the countdowns below can only move in real
		// time.
		Time.timeScale = 0f;
		Host.Seconds(1.2f);
		// 2 - 1.2 = 0.8 seconds are left on the daily timer; the range allows for frame steps.
		Assert.InRange(data.dailyRewardTime, 0.75f, 0.85f);
		// One second minus 1.2 comes out exactly 0, not below it; the same holds for the skip
		// timer's 0.5.
		Assert.Equal(0f, data.giftTime);
		Assert.Equal(0f, data.skipTime);
		Host.Seconds(1f);
		Assert.Equal(0f, data.dailyRewardTime);

		// Closed a couple of real seconds: the time since the quit's save comes off the timers and the training.
		data.dailyRewardTime = 3600;
		TG_Statistic.instance.coinWallet = 500;
		// The training upgrade starts a training timer; the bound below takes 60 seconds as its
		// starting length.
		Assert.True(TG_HqManager.instance.trainingManger.UpgradeHero("hero1"));
		Host.Quit();
		System.Diagnostics.Stopwatch closed = System.Diagnostics.Stopwatch.StartNew();
		System.Threading.Thread.Sleep(2000);
		float closedSeconds = (float)closed.Elapsed.TotalSeconds;
		Scenes.Start();
		// The upper bound subtracts both the closed time and the time since the new start: with
		// 2.0 s closed and 0.3 s since start, the value must be at most 3597.7.
		Assert.InRange(TG_DataFunction.instance.gameData.dailyRewardTime, 3590f, 3600f - closedSeconds - Time.realtimeSinceStartup);
		Assert.InRange(TG_HqManager.instance.trainingManger.currentTrainingTime, 50f, 60f - closedSeconds - Time.realtimeSinceStartup);
		NoServiceErrors();
	}

	[Fact]
	public void Job27_Update_PromptsOnlyForAnotherVersionAndOpensTheLink()
	{
		Game.Start();
		SignIn();
		// In ScreenTests a start does not offer the daily reward while its timer runs, so nothing
		// else opens at start beside the update prompt.
		TG_DataFunction.instance.gameData.dailyRewardTime = 3600; // the daily reward was taken today
		TG_UpdateScreen update = TG_StaticVars.instance.updateScreen;
		try
		{
			GameServer.CurrentVersion = TG_MobileManager.instance.version;
			ReloadInGame();
			// About 100 frames give the server's answer time to arrive before the prompt is
			// checked as hidden.
			Host.Frames(100); // the server's "none" arrives
			Assert.False(TG_StaticVars.instance.updateScreen.gameObject.activeSelf);

			GameServer.CurrentVersion = "9.0.0";
			GameServer.ForceUpdate = true;
			GameServer.UpdateText = "Version 9 is out.";
			GameServer.UpdateLink = "http://127.0.0.1/v9";
			ReloadInGame();
			// The reload creates a new scene, so the update screen is looked up again instead of
			// using the one from before.
			update = TG_StaticVars.instance.updateScreen;
			Session.ServiceWait(() => update.gameObject.activeSelf);
			Assert.True(update.gameObject.activeSelf);
			Assert.Equal("Version 9 is out.", update.updateText.text);
			// With ForceUpdate set, the button to carry on without updating stays hidden.
			Assert.False(update.noUpdate.gameObject.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			Click(update.downloadUpdate);
			Assert.Equal("http://127.0.0.1/v9", Application.lastOpenedURL);
		}
		finally
		{
			// The server's version and force flag are reset even when an assertion fails, so later
			// starts see no prompt.
			GameServer.CurrentVersion = null;
			GameServer.ForceUpdate = false;
		}
		NoServiceErrors();
	}

	[Fact]
	public void Job29_Transitions_FadeOutLoadsTheSceneAndFadesBackIn()
	{
		Game.Start();
		TG_Transition transition = TG_Transition.instance;
		Image overlay = transition.GetComponent<Image>();
		Assert.Equal("InGame", SceneManager.GetActiveScene().name);
		Assert.False(overlay.enabled);

		transition.sceneName = "HeadquarterScene";
		// The fade is run with game time stopped, which shows it runs on real time; the load must
		// set the time scale back to 1.
		Time.timeScale = 0f;
		transition.FadeIn();
		Host.Seconds(transition.fadeDuration / 2);
		Assert.True(overlay.enabled);
		// Halfway through the fade the overlay is partly opaque and the old scene is still active.
		Assert.InRange(overlay.color.a, 0.1f, 0.99f);
		Assert.Equal("InGame", SceneManager.GetActiveScene().name);
		Host.Seconds(transition.fadeDuration * 3);
		Assert.Equal("HeadquarterScene", SceneManager.GetActiveScene().name);
		// The transition keeps the name of the scene it left.
		Assert.Equal("InGame", transition.lastScene);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(overlay.enabled);
		// After fading back in, the overlay is fully clear and disabled, so it no longer covers
		// the screen.
		Assert.Equal(0f, overlay.color.a);
		NoServiceErrors();
	}

	[Fact]
	public void Job30_Sound_MusicPlaysAndTheSettingsButtonsMuteAndRestore()
	{
		Game.Start();
		TG_SoundManager sound = TG_SoundManager.instance;
		Assert.True(sound.musicSource.isPlaying);
		float volume = sound.musicSource.volume;
		TG_SettingsScreen settings = TG_StaticVars.instance.settingScreen;
		settings.Show();
		Host.Frame();

		// The soundOn button is the one shown while sound is on; pressing it mutes and swaps in
		// the soundOff button.
		Click(settings.soundOn);
		Assert.False(sound.isSoundOn);
		Assert.Equal(0f, sound.musicSource.volume);
		Assert.Equal(0f, sound.sfxUISound.volume);
		Assert.True(settings.soundOff.gameObject.activeSelf);

		Click(settings.soundOff);
		Assert.True(sound.isSoundOn);
		// Turning sound back on restores the music to the volume it had before the mute, not to a
		// fixed value.
		Assert.Equal(volume, sound.musicSource.volume);
		Assert.True(settings.soundOn.gameObject.activeSelf);
		NoServiceErrors();
	}

	[Fact]
	public void Job31_Analytics_ScreensAndEventsReachGoogleAndAppsFlyer()
	{
		Game.Start();
		// Each hit is kept as its kind and a name joined by "|"; showing a screen sends a screen
		// hit.
		Assert.Contains("screen|In-Game Screen", SA.Analytics.Google.Manager.Hits);
		TG_StaticVars.instance.settingScreen.Show();
		Assert.Contains("screen|Setting Screen", SA.Analytics.Google.Manager.Hits);
		// The same screen change is tracked as an AppsFlyer "Game Screen" event that carries the
		// screen name under "Screen".
		AppsFlyer.TrackedEvent last = AppsFlyer.events.Last();
		Assert.Equal("Game Screen", last.name);
		Assert.Equal("Setting Screen", last.values["Screen"]);
		NoServiceErrors();
	}

	[Fact]
	public void Job32_Push_SendsTheDeviceIdToTheServerAndReplacesTheOldOne()
	{
		GameServer.Clear();
		Game.Start();
		string first = UM_NotificationController.DeviceId;
		try
		{
			Session.ServiceWait(() => GameServer.DeviceIds.ContainsKey(first));
			Assert.Equal("android", GameServer.DeviceIds[first]);
			// oldDeviceID holds the last id the server accepted.
			Assert.Equal(first, TG_MobileManager.instance.oldDeviceID);

			// A new push id while the server is down: the failed upload does not count as sent.
			UM_NotificationController.DeviceId = "device-2";
			// The upload is pointed at another address so it fails, as the comment above says; the
			// old id is then kept.
			TG_MobileManager.instance.basePhpUrl = "http://127.0.0.1:1";
			TG_MobileManager.instance.RegisterDevice();
			Host.Seconds(1f);
			Assert.Equal(first, TG_MobileManager.instance.oldDeviceID);

			// The next start on a phone whose push id changed replaces the old id on the server.
			Game.Start(again: true);
			Session.ServiceWait(() => GameServer.DeviceIds.ContainsKey("device-2"));
			// Registering the new id on the next start removes the old id from the server, so only
			// one entry is left for this phone.
			Assert.False(GameServer.DeviceIds.ContainsKey(first));
			Assert.Equal("device-2", TG_MobileManager.instance.oldDeviceID);
		}
		finally
		{
			// The first device id and an empty server are restored even if an assertion fails.
			UM_NotificationController.DeviceId = first;
			GameServer.Clear();
		}
		NoServiceErrors();
	}

	// ---- helpers ----

	static readonly string[] serviceTypes = { "TG_LeaderboardScreen", "TG_LeaderboardItem", "TG_PlayGamesUI", "TG_UpdateScreen",
		"TG_TestConnection", "TG_MobileManager", "TG_FacebookController", "TG_Papan", "TG_DataFunction", "TG_SaveLoad",
		"TG_Transition", "TG_SoundManager", "TG_GoogleAnalyticManager", "TG_Appflyer" };

	// No script error from the services' side (other parts' errors are theirs).
	static void NoServiceErrors()
	{
		// An error fails the test when its text holds any of the type names above; errors that
		// name none of them are ignored here.
		Assert.DoesNotContain(Debug.errors, e => serviceTypes.Any(e.Contains));
	}

	// Signs in as the settings' log-in button does, unless the start already did.
	static void SignIn()
	{
		// Connect(true) runs only when the start has not already signed in, and either way the
		// test waits a second and then requires a connection.
		if (!TG_MobileManager.instance.connected) TG_MobileManager.instance.Connect(true);
		Host.Seconds(1f);
		Assert.True(TG_MobileManager.instance.connected);
	}

	// Back to the menu through the fade; the game saves a second after the load.
	static void ReloadInGame()
	{
		// The fade loads the named scene, and two seconds cover both the fade and the save that
		// follows a second after the load.
		TG_Transition.instance.sceneName = "InGame";
		TG_Transition.instance.FadeIn();
		Host.Seconds(2f);
		Assert.Equal("InGame", SceneManager.GetActiveScene().name);
	}

	static string[] Rows(TG_LeaderboardScreen screen)
	{
		// Only active rows are listed, each as its rank, name and score joined by spaces, such as
		// "2 Player 420".
		return screen.leaderboardContents.Where(r => r.gameObject.activeSelf)
			.Select(r => r.rankText.text + " " + r.nameText.text + " " + r.scoreText.text).ToArray();
	}

	static void Click(Button button)
	{
		// Invoking onClick directly skips Unity's interactable check, so this assertion is what
		// makes a disabled button fail the test.
		Assert.True(button.interactable);
		button.onClick.Invoke();
	}
}
