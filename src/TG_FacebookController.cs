/*
 * Connects the game to Facebook and its PHP leaderboard: it initialises the SDK, logs in, loads
 * the player's profile and friend list, builds hidden TG_Papan boards for them, then downloads
 * everyone's best distances and uploads the player's own. Control runs through chained callbacks:
 * AuthCallBack or LoginFB calls FBGetMyData, whose callback seeds allIds and requests friends,
 * whose callback extends allIds and starts both coroutines. allIds, myData and friendDatas are
 * shared across these steps, and doneLoadingData turns true once scores are applied and the list
 * is sorted. Share and invite pick a random image from the URLs fetched by GetShareImages.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class TG_FacebookController : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake. Start, the upload coroutine and other code reach the controller
    /// through it.
    /// </summary>
    public static TG_FacebookController instance;

    public bool hasLoginFB;
    /// <summary>
    /// False while a friends load runs, and true once GetFriendsBestDistance has applied scores and
    /// sorted the list.
    /// </summary>
    public bool doneLoadingData;
    [Header("Game URL")]
    public string googlePlayUrl;
    public string itunesUrl;
    /// <summary>
    /// Filled by GetShareImages. FBInvite and FBShare index it at random, so it must hold at least
    /// one URL before either is called.
    /// </summary>
    public string[] featureImagesUrl;

    [Header("Share Details")]
    [SerializeField]
    private bool bonusShareGiven = false;
    [SerializeField]
    private string title;
    [SerializeField]
    private string caption;
    [SerializeField]
    private string description;

    /// <summary>
    /// Comma-separated Facebook ids with the player's id first, then friends in listing order, e.g.
    /// "A,B,C". The reply to GetBestDistances.php is read back in this same order.
    /// </summary>
    public string allIds = string.Empty;
    [Header("Friend's Datas")]
    public int maxFriends;
    /// <summary>
    /// Holds friends only until scores load. Then the player is appended and the whole list is
    /// sorted by descending score.
    /// </summary>
    public List<FBData> friendDatas;
    public FBData myData;

    /// <summary>
    /// Shown on each board until its profile picture download finishes.
    /// </summary>
    public Sprite defaultPhoto;

    private List<object> friendList;
    private Dictionary<string, string> myDataDict;
    private static FacebookDelegate<IGraphResult> co;

    void Awake()
    {
        // A duplicate destroys its GameObject but still calls FBInit, which does nothing once the
        // SDK is initialised.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        FBInit();
    }

    void Start()
    {
        gameObject.SetActive(true);
        // Share images are fetched only when a Facebook session already exists at start.
        if (instance.GetLoginStatus())
        {
            StartCoroutine(GetShareImages());
        }
    }

    IEnumerator GetShareImages()
    {
        string url = TG_MobileManager.instance.basePhpUrl + "/GetShareImages.php";

        // The dummy field makes WWW send a POST. The reply is a comma-separated list of image
        // URLs, e.g. "u1,u2" gives two entries.
        WWWForm form = new WWWForm();
        form.AddField("nothing", 1);

        WWW download = new WWW(url, form);
        yield return download;
        if (download.error != null)
        {
            Debug.Log("request error: " + download.error);
        }
        else
        {
            featureImagesUrl = download.text.Split(new char[] { ',' });
        }
    }

    public void LoginFB()
    {
        // An existing session skips the login dialog and goes straight to loading profile and
        // friends.
        if (GetLoginStatus())
        {
            FBGetMyData();
            Debug.Log("called from static vars, is login, get mydata");
        }
        else
        {
            FBLogin();
            Debug.Log("called from static vars, is not login, login then get mydata");
        }
        // Resetting here lets a share made after this login earn the bonus again.
        bonusShareGiven = false;
    }

    public bool GetLoginStatus()
    {
        return FB.IsLoggedIn;
    }

    public void FBInit()
    {
        // The guard keeps repeated calls from initialising the SDK a second time.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallBack, OnHideUnity);
        }
    }

    void InitCallBack()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
    }

    void OnHideUnity(bool isGameShown)
    {
        // Runs when Facebook UI covers or uncovers the game. timeScale 0 freezes time-based
        // gameplay until the game is shown again.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void FBLogin()
    {
        // user_friends is the permission the /me/friends request in FBGetFriendsData depends on.
        List<string> permission = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(permission, AuthCallBack);
    }

    void AuthCallBack(ILoginResult result)
    {
        // Success is judged by FB.IsLoggedIn, not by the result. A cancel or an error falls to the
        // else branch, and nothing is loaded.
        if (FB.IsLoggedIn)
        {
            AccessToken access_token = AccessToken.CurrentAccessToken;
            Debug.Log(access_token.UserId);

            foreach (string perm in access_token.Permissions)
            {
                Debug.Log(perm);
            }

            // Starts the chain that goes from profile to friends to distances.
            FBGetMyData();
        }
        else
        {
            Debug.Log("User Canceled Login");
        }
    }

    public void FBLogout()
    {
        FB.LogOut();
    }

    public void FBInvite()
    {
        // Integer Random.Range excludes its max, so the index falls in 0..Length-1.
        int index = UnityEngine.Random.Range(0, featureImagesUrl.Length);
        FB.Mobile.AppInvite(new System.Uri(googlePlayUrl), new System.Uri(featureImagesUrl[index]), InviteCallBack);
    }

    void InviteCallBack(IResult result)
    {
        if (result.Cancelled)
        {
            Debug.Log("Invite Canceled");
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Invite Error");
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Invite Succes");
        }
    }

    public void FBShare()
    {
        // The best distance is truncated, e.g. 153.7 gives "Can you beat my best distance : 153m?
        // Play it now!".
        description = "Can you beat my best distance : "+(int)TG_Statistic.instance.distanceBest+"m? Play it now!";
        int index = UnityEngine.Random.Range(0, featureImagesUrl.Length);
        string url = string.Empty;
        // Cleared before sharing so that a successful ShareCallBack can grant the bonus.
        bonusShareGiven = false;
        url = googlePlayUrl;
        // title and caption come from the inspector fields. The link is always googlePlayUrl.
        FB.FeedShare(string.Empty, new System.Uri(url), title, caption, description, new System.Uri(featureImagesUrl[index]), string.Empty, ShareCallBack);
    }

    void ShareCallBack(IResult result)
    {
        if (result.Cancelled)
        {
            Debug.Log("Share Canceled");
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Share Error");
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            // Success needs no cancel, no error and a non-empty raw result. GiveBonus then runs
            // after 0.25 s. Invoke looks the method up by name, so renaming GiveBonus breaks this
            // silently.
            Invoke("GiveBonus", 0.25f);
        }
    }

    private void GiveBonus()
    {
        // The flag is set only when the screen is actually shown, so with no TG_StaticVars
        // instance a later success can still grant the bonus.
        if (!bonusShareGiven)
        {
            if (TG_StaticVars.instance != null)
            {
                TG_StaticVars.instance.shareBonusScreen.Show();
                bonusShareGiven = true;
            }
        }
    }

    public bool GetBonusStatus()
    {
        return bonusShareGiven;
    }

    public void FBGetMyData()
    {
        FB.API("/me", HttpMethod.GET, MyDataCallback);
    }

    public void FBGetFriendsData()
    {
        friendDatas = new List<FBData>();
        // With maxFriends 25, for example, the request is "/me/friends?limit=25".
        string request = "/me/friends?limit=" + maxFriends.ToString();
        FB.API(request, HttpMethod.GET, DatasCallback);
    }

    void MyDataCallback(IGraphResult result)
    {
        // Cleared first, so on an error allIds stays empty and the chain stops here. Neither
        // friends nor distances are requested.
        allIds = string.Empty;

        if (result.Error != null)
        {
            Debug.Log("error");
            Debug.Log(result.Error);
            return;
        }

        // The "name" and "id" keys are read directly, so the reply must contain both.
        myDataDict = Util.DeserializeJSONMe(result.RawResult);
        FBData newData = new FBData();
        newData.name = myDataDict["name"];
        newData.id = myDataDict["id"];
        newData.photo = defaultPhoto;

        // The 100x100 picture arrives asynchronously, and defaultPhoto shows until it does. When
        // it arrives, it also swaps the board's sprite if newData.script has been set by then.
        FB.API(Util.GetPictureURL(myDataDict["id"], 100, 100), HttpMethod.GET, delegate (IGraphResult pictureResult)
        {
            if (pictureResult.Error != null)
            {
                Debug.Log(pictureResult.Error);
            }
            else
            {
                // The rect is fixed at 100x100 to match the requested picture size, with the pivot
                // at the bottom-left.
                newData.photo = Sprite.Create(pictureResult.Texture, new Rect(0.0f, 0.0f, 100, 100), Vector2.zero);
                if (newData.script != null)
                {
                    newData.script.image.sprite = newData.photo;
                }
            }
        });

        myData = newData;

        if (TG_StaticVars.instance != null)
        {
            // The player's own board is created hidden and stored as papanSendiri. Its distance
            // reads 0m until GetFriendsBestDistance fills it.
            GameObject papan = TG_StaticVars.instance.CreatePapan();
            TG_Papan script = papan.GetComponent<TG_Papan>();
            script.playerName.text = newData.name;
            script.realDistance = 0;
            script.distance.text = script.realDistance + "m";;
            script.image.sprite = newData.photo;
            TG_StaticVars.instance.papanSendiri = script;
            newData.script = script;
            papan.SetActive(false);
        }


        // The player's id leads allIds, so the first distance returned belongs to myData.
        allIds = string.Empty + newData.id;
        // Friends are requested only after myData exists, which GetFriendsBestDistance relies on
        // when it appends myData.
        FBGetFriendsData();
    }

    void DatasCallback(IGraphResult result)
    {
        // Reset so that consumers wait until the distances below have been applied.
        doneLoadingData = false;
       
        // Errors are only logged. Parsing still runs on whatever RawResult holds.
        if (result.Error != null)
        {
            Debug.Log(result.Error);
        }

        friendDatas.Clear();
        // Each element is cast to a dictionary and must carry "name" and "id".
        friendList = Util.DeserializeJSONMyFriends(result.RawResult);

        for (int i = 0; i < friendList.Count; i++)
        {
            var values = (Dictionary<string, object>)friendList[i];
            FBData newData = new FBData();
            newData.name = values["name"].ToString();
            newData.id = values["id"].ToString();
            newData.photo = defaultPhoto;
            // Appending in loop order keeps allIds aligned with friendDatas: the friend at
            // friendDatas[k] is entry k+1.
            allIds = allIds + "," + newData.id;
            // The lambda captures newData, which is declared inside the loop, so each picture
            // lands on its own friend.
            FB.API(Util.GetPictureURL(values["id"].ToString(), 100, 100), HttpMethod.GET, delegate (IGraphResult pictureResult)
            {
                if (pictureResult.Error != null)
                {
                    Debug.Log(pictureResult.Error);
                }
                else
                {
                    newData.photo = Sprite.Create(pictureResult.Texture, new Rect(0.0f, 0.0f, 100, 100), Vector2.zero);
                    if (newData.script != null)
                    {
                        newData.script.image.sprite = newData.photo;
                    }
                }
            });

            friendDatas.Add(newData);

            if (TG_StaticVars.instance != null)
            {
                // Each friend gets a hidden board, which is also added to TG_StaticVars.papans.
                GameObject papan = TG_StaticVars.instance.CreatePapan();
                TG_Papan script = papan.GetComponent<TG_Papan>();
                script.playerName.text = newData.name;
                script.image.sprite = newData.photo;
                script.realDistance = 0;
                script.distance.text = script.realDistance + "m";
                newData.script = script;
                papan.SetActive(false);
                TG_StaticVars.instance.papans.Add(script);
            }

        }

        // The download and upload coroutines start together and run independently of each other.
        StartGettingFriendBestDistance();
        StartSendingMyBestDistance();
    }

    public void StartGettingFriendBestDistance()
    {
        StartCoroutine(GetFriendsBestDistance());
    }

    public void StartSendingMyBestDistance()
    {
        // Unity cannot start a coroutine on an inactive GameObject, so while inactive the upload
        // is skipped.
        if (gameObject.activeSelf)
        {
            StartCoroutine(SendBestDistanceToServer());
        }
    }

    IEnumerator GetFriendsBestDistance()
    {
        string url = TG_MobileManager.instance.basePhpUrl + "/GetBestDistances.php";

        WWWForm form = new WWWForm();
        form.AddField("allIds", allIds);
        WWW download = new WWW(url, form);
        yield return download;
        if (download.error != null)
        {
            doneLoadingData = false;
            Debug.Log("request error: " + download.error);
        }
        else
        {
            // With allIds "A,B,C" and the reply "120.5,80,200", myData gets 120.5, friendDatas[0]
            // gets 80 and friendDatas[1] gets 200. Invariant culture parses "120.5" the same under
            // every device locale.
            string[] bestDistances = download.text.Split(new char[] { ',' });
            int size = bestDistances.Length;
            for (int i = 0; i < size; i++)
            {
                if (i == 0)
                {
                    myData.script.realDistance = float.Parse(bestDistances[i], CultureInfo.InvariantCulture);
                    myData.script.distance.text = string.Empty+myData.script.realDistance+"m";
                    // score keeps the distance as text, which FBDataSorter parses back.
                    myData.score = string.Empty + myData.script.realDistance;
                }
                else
                {
                    if (i < size)
                    {
                        friendDatas[i - 1].script.realDistance = float.Parse(bestDistances[i], CultureInfo.InvariantCulture);
                        friendDatas[i - 1].script.distance.text = string.Empty + friendDatas[i - 1].script.realDistance + "m";
                        friendDatas[i - 1].score = string.Empty + friendDatas[i - 1].script.realDistance;
                    }
                }
            }
        }

        // On a failed request the scores stay as they were, but the list is still completed and
        // sorted, and doneLoadingData still ends true.
        yield return null;
        // The player is appended only after the index mapping above, so friendDatas[i - 1]
        // referred to friends alone.
        friendDatas.Add(myData);

        IComparer<FBData> fbComparer = new FBDataSorter();
        // Sorts in descending order, e.g. scores 80, 200 and 120.5 become 200, 120.5, 80. A null
        // score counts as 0.
        friendDatas.Sort(fbComparer);

        doneLoadingData = true;
    }

    public void SortFbData(List<FBData> list)
    {
        IComparer<FBData> fbComparer = new FBDataSorter();
        list.Sort(fbComparer);
    }

    IEnumerator SendBestDistanceToServer()
    {
        // The local board is updated even when the player is not logged in.
        if (myData != null && myData.script != null)
            myData.script.realDistance = TG_Statistic.instance.distanceBest;

        if (instance.GetLoginStatus())
        {
            string url = TG_MobileManager.instance.basePhpUrl + "/InsertOrModifyBestDistance.php";

            WWWForm form = new WWWForm();
            // Needs myData, which only exists once MyDataCallback has run.
            form.AddField("fbID", instance.myData.id);
            string os = string.Empty;
            // os is always sent as "android".
            os = "android";
            form.AddField("os", os);
            // Invariant culture keeps the decimal point, e.g. 153.7 is sent as "153.7".
            form.AddField("bestDistance", TG_Statistic.instance.distanceBest.ToString(CultureInfo.InvariantCulture));

            if (myData.script != null)
                myData.script.realDistance = TG_Statistic.instance.distanceBest;

            WWW download = new WWW(url, form);
            // The reply is not read, so a failed upload goes unreported.
            yield return download;
        }
    }

    public void FBPostScore(int score)
    {
        string scoreToPost = score.ToString();
        var scoreData = new Dictionary<string, string>();
        scoreData["score"] = scoreToPost;

        // Posts a single "score" field to the Graph me/scores edge. The result is only logged.
        FB.API("me/scores", HttpMethod.POST, delegate (IGraphResult result)
       {
           Debug.Log("Score submit result : " + result.RawResult);
       }, scoreData);
    }

    public class FBDataSorter : IComparer<FBData>
    {
        public int Compare(FBData x, FBData y)
        {
            // Returns 0 only when both scores are null. Otherwise a missing score is compared as
            // 0.
            if (y.score != null || x.score != null)
            {
                // Scores are best distances, sent and read back as floats; no score yet counts as 0m, as its board shows.
                float scoreX = x.score != null ? float.Parse(x.score) : 0;
                float scoreY = y.score != null ? float.Parse(y.score) : 0;

                // Comparing y to x gives descending order, so the higher distance sorts first.
                return scoreY.CompareTo(scoreX);
            }
            else
            {
                return 0;
            }
        }
    }

    [System.Serializable]
    public class FBData
    {
        public string name;
        /// <summary>
        /// The best distance as text. It stays null until GetFriendsBestDistance sets it.
        /// </summary>
        public string score;
        public string id;
        public Sprite photo;
        /// <summary>
        /// The board for this entry. Picture callbacks update its image once it is set.
        /// </summary>
        public TG_Papan script;
    }
}
