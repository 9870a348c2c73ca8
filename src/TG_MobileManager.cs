/*
 * A singleton for the device's online services: game-service sign-in, leaderboards, achievements,
 * push-id registration and a server version check. Start subscribes to UM_GameServiceManager
 * events, which OnDestroy removes, and requests the device push id. That id is posted to the
 * server under basePhpUrl and remembered in oldDeviceID. Requests that need sign-in store their
 * name in nextCommand and connect, and OnPlayerConnected replays them. Local and online saves run
 * on quit and one second after each scene load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ArabicSupport;
using DG.Tweening;

public class TG_MobileManager : MonoBehaviour
{
    public static TG_MobileManager instance;
    public string version="1.0.0";
    public bool connected;
    [HideInInspector]
    public string deviceID= string.Empty;
    [HideInInspector]
    public string oldDeviceID = string.Empty;
    /// <summary>
    /// Set once a connect attempt has run, so Connect without forceConnect goes ahead only the
    /// first time.
    /// </summary>
    public bool asked;

    public string androidLeaderBoardID=string.Empty;
    public string iosLeaderBoardID=string.Empty;
    public string appleAppID;
	public string androidURL;
	public string os;
	public string playerName=string.Empty;
	public string playerID;

    public string basePhpUrl;
    public int rateCounter;
    public int rateCounterUntilShowsUp=20;
    public bool rateCanShow=true;
    public bool rateDone;

    /// <summary>
    /// Holds the action to replay after sign-in, either "showLeaderBoard" or "showAchievement"; it
    /// is cleared after every connection.
    /// </summary>
    public string nextCommand=string.Empty;

    public bool isConnecting;

    /// <summary>
    /// Set only after the update screen has been shown, so a blocked check can run again.
    /// </summary>
    bool updateChecked;

    void Awake()
    {
    	if(instance != null)
    	{
    		Destroy(instance);
    	}
    	instance = this;

        // The platform is fixed as "android" here, and the value is posted with the push id.
        os = "android";
    }

    void Start()
    {
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
        UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;

        RegisterDevice();
    }

    void OnDestroy()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
        UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
    }

    void OnLevelWasLoaded()
    {
        // Invoke by name delays the save by one second after a scene load.
        Invoke("Save",1);
    }

    void OnApplicationQuit()
    {
        TG_SaveLoad.Save();
        TG_DataFunction.instance.SaveOnline();
    }

    void Save()
    {
        TG_SaveLoad.Save();
        TG_DataFunction.instance.SaveOnline();
    }

    public void CheckUpdate()
    {
        if (updateChecked)
        {
            return;
        }
        Debug.Log("check update 2");
        StartCoroutine(UpdateToNewVersion());
    }

    IEnumerator UpdateToNewVersion()
    {
        string url = string.Empty;
        // The local version is posted to the server, and a reply of exactly "none" means there is
        // nothing to show.
        url = basePhpUrl + "/UpdateToNewVersionAndroid.php";

        var form = new WWWForm();
        form.AddField("version", version);

        WWW download = new WWW(url, form);
        yield return download;
        if (download.error != null)
        {
            Debug.Log("request error: " + download.error);
        }
        else
        {
            if (download.text != "none")
            {
                Debug.Log("check update");
                CheckNeedUpdate(download.text);
            }
        }
    }

    void CheckNeedUpdate(string text)
    {
        Debug.Log("check update 3");
        var json = SimpleJSON.JSON.Parse(text);

        var updateText = (string)json["updateText"];
        var currentVersion = (string)json["currentVersion"];
        bool forceUpdate = json["forceUpdate"].AsBool;
        var linkToUpdate = (string)json["linkToUpdate"];

        // The comparison ignores case, and any difference counts, not only a newer version. For
        // example, "1.0.1" against "1.0.0" can show the screen, while "1.0.0" against "1.0.0" does
        // nothing.
        if (currentVersion.ToLower() != version.ToLower())
        {
            Debug.Log("check update 4");

            bool newsActive = TG_StaticVars.instance.newsScreen.gameObject.activeInHierarchy;
            bool dailyRewardActive = TG_StaticVars.instance.dailyRewardScreen.gameObject.activeInHierarchy;

            Debug.Log("news is active : " + newsActive + ", daily reward is active : " + dailyRewardActive);

            // While the news or daily reward screen is open, nothing is shown and updateChecked
            // stays false, so a later CheckUpdate repeats the request.
            if(newsActive)
            {
                return;
            }

            if(dailyRewardActive)
            {
                return;
            }

            TG_StaticVars.instance.updateScreen.Show(updateText,linkToUpdate,forceUpdate);

            updateChecked = true;
        }
    }


    public void RegisterDevice()
    {
        SA.Common.Pattern.Singleton<GoogleCloudMessageService>.Instance.Init();
        // The result is forwarded into a coroutine on this component because the server post has
        // to yield.
        UM_NotificationController.OnPushIdLoadResult += res => StartCoroutine(OnPushIdLoaded(res));
        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.RetrieveDevicePushId();
    }

    IEnumerator OnPushIdLoaded(UM_PushRegistrationResult res)
    {
        if ((res.IsSucceeded))
        {
            if (oldDeviceID != res.deviceId)
            {
                string url = basePhpUrl + "/InsertOrModifyDeviceID.php";
                WWWForm form = new WWWForm();
                // The user id is always posted as "0".
                form.AddField("userID", "0");
                form.AddField("deviceID", res.deviceId);
                form.AddField("oldDeviceID", oldDeviceID);
                form.AddField("os", os);
                WWW download = new WWW(url, form);
                yield return download;
                if (download.error != null)
                {
                    Debug.Log(download.error);
                }
                else
                {
                    // oldDeviceID is updated and saved only after a successful post, so a failed
                    // post is retried the next time an id loads.
                    oldDeviceID = res.deviceId;
                    TG_SaveLoad.Save();
                }
            }
        }
    }

    /// <summary>
    /// Shows the connection check screen and waits 0.5 s before GoConnect runs.
    /// </summary>
    public void Connect(bool forceConnect = false)
    {
        if (!asked || forceConnect)
        {
            isConnecting = true;
            TG_StaticVars.instance.checkInternetScreen.SetActive(true);
            DOVirtual.DelayedCall(0.5f, GoConnect);
        }
    }

    void GoConnect()
    {
        // asked is set even without internet, so a later unforced Connect does not try again.
        asked = true;
        if (TG_TestConnection.instance.IsConnectedToInternet())
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
        }
    }

    public void Disconnect()
    {
        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Disconnect();
    }

    /// <summary>
    /// After sign-in, stores the player's id and name, loads online data, and replays any pending
    /// command.
    /// </summary>
    void OnPlayerConnected()
    {
        isConnecting = false;
        connected = true;
        playerID = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.PlayerId;
        playerName = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.Name;
        TG_DataFunction.instance.LoadOnline();

        if(nextCommand=="showLeaderBoard")
        {
            // The replay always uses the in-game screen, since defaultUI is false here.
            ShowLeaderBoard(false);
        }else if(nextCommand=="showAchievement")
        {
            ShowAchievements();
        }
        nextCommand = string.Empty;

        Debug.Log("name : " + playerName);
    }

    void OnPlayerDisconnected()
    {
        isConnecting = false;
        connected = false;
    }


    /// <summary>
    /// When not connected, the request is remembered and a connect starts; when connected,
    /// platforms other than iPhone and Android do nothing.
    /// </summary>
    public void ShowLeaderBoard(bool defaultUI=false)
    {
        if (connected)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    if (defaultUI)
                    {
                        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI(iosLeaderBoardID);
                    }
                    else
                    {
                        TG_StaticVars.instance.leaderboardScreen.FadeIn();
                    }

                    break;
                case RuntimePlatform.Android:
                    if (defaultUI)
                    {
                        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI(androidLeaderBoardID);
                    }
                    else
                    {
                        TG_StaticVars.instance.leaderboardScreen.FadeIn();
                    }
                    break;
            }
        }
        else
        {
            nextCommand="showLeaderBoard";
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
        }
    }

    public void ShowAchievements()
    {
        if (connected)
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
        }else
        {
            nextCommand = "showAchievement";
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
        }
    }


    void HandleActionScoreSubmitted(UM_LeaderboardResult res) {
        if(res.IsSucceeded) {
            UM_Score score = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);

            Debug.Log("Score submitted, new player high score: " + score.LongScore);
            Debug.Log("Score Submitted");
        } else {
            Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
            Debug.Log("Score failed to submit");
        }
        // The player's score is logged again whenever the result carries a leaderboard, whether
        // the submission succeeded or failed.
        if(res.Leaderboard!= null) {
            UM_Score score = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
            Debug.Log("Score submitted, new player high score: " + score.LongScore);
        }
    }

    /// <summary>
    /// A score is submitted only when connected, and only on iPhone or Android; otherwise it is not
    /// sent.
    /// </summary>
    public void SubmitScore(int score)
    {
	    if (connected)
    	{
	        switch (Application.platform)
	        {
	            case RuntimePlatform.IPhonePlayer:
	                SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore(iosLeaderBoardID, score);
	                break;
	            case RuntimePlatform.Android:
	                SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore(androidLeaderBoardID, score);
	                break;
	        }
    	}
    }
}
