using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

#if UNI_SOCIAL
using SA.Common.Pattern;
#endif

using System.Collections;
using System.Collections.Generic;

public class TG_LeaderboardScreen : MonoBehaviour {

	[SerializeField]
	[Header("Leaderboard Setting")]
	[Tooltip("Google Play Leaderboard ID")]
	private string leaderboardID;
	[Range(1, 30)][SerializeField] private int maxPlayer; 
	[SerializeField]	private float scrollSpeed;
    
	[Header("UI Componet")]
	[SerializeField] private RectTransform contentPanel;
	[SerializeField] private GameObject contentPrefab;
	[SerializeField] private GameObject loadingPanelGO;
	[SerializeField] private Button globalButton;
	[SerializeField] private Button friendButton;
	[SerializeField] private Text friendText;
	[SerializeField] private Text globalText;
	[SerializeField] private Text myRankingText;
	[SerializeField] private Image upButton;
	[SerializeField] private Image downButton;
	[SerializeField] private Sprite normalSprite;
	[SerializeField] private Sprite pressedSprite;
	[SerializeField] private Button backButton;
	[SerializeField] private Text notifText;
    
	[Header("Leaderboard Data")]
	public List<TG_LeaderboardItem> leaderboardContents;
	public List<LeaderboarData> globalLeaderboardData;
	public List<LeaderboarData> friendsLeaderboardData;


	private int globalPhotoLoadedCounter;
	private int globalPhotoSize;
	private int friendPhotoLoadedCounter;
	private int friendPhotoSize;
#if UNI_SOCIAL
	private List<UM_Score> globalTempList;
	private List<UM_Score> friendsTempList;	
	private UM_Score myUmScore;
#endif
	private bool up;
	private bool down;
	private float timescale = 1f;

	private void Awake(){
		if (TG_MobileManager.instance != null) {
			leaderboardID = TG_MobileManager.instance.androidLeaderBoardID;
		} else {
			leaderboardID = "leaderboardDistance";
		}

		backButton.onClick.AddListener (FadeOut);
		globalButton.onClick.AddListener (()=>{_AssignGlobalScore();});
		friendButton.onClick.AddListener (()=>{_AssignFriendsScore();});
	}

	private void OnEnable(){
		leaderboardContents = new List<TG_LeaderboardItem> ();
		globalLeaderboardData = new List<LeaderboarData> ();
		friendsLeaderboardData = new List<LeaderboarData> ();
	}
	
	private void OnDisable(){
		#if UNI_SOCIAL
		UM_GameServiceManager.ActionScoresListLoaded -= HandleGlobalData;
		UM_GameServiceManager.ActionScoresListLoaded -= HandleFriendsData;
		UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenGlobal;
		UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenFriend;
		#endif
	}

	private void Update(){
		if (up){
			Vector2 anchoredPosition = contentPanel.anchoredPosition;
			anchoredPosition.y -= scrollSpeed * Time.unscaledDeltaTime;
			contentPanel.anchoredPosition = anchoredPosition;
		}else if (down){
			Vector2 anchoredPosition = contentPanel.anchoredPosition;
			anchoredPosition.y += scrollSpeed * Time.unscaledDeltaTime;
			contentPanel.anchoredPosition = anchoredPosition;
		}
		
		ListenToInput();
	}

	public void _SetUpTrue(){
		up = true;
		upButton.sprite = pressedSprite;
	}

	public void _SetUpFalse(){
		up = false;
		upButton.sprite = normalSprite;
	}

	public void _SetDownTrue(){
		down = true;
		downButton.sprite = pressedSprite;
	}
	
	public void _SetDownFalse(){
		down = false;
		downButton.sprite = normalSprite;
	}

	public void FadeOut(){
		Time.timeScale = timescale;
		StartCoroutine (DoFadeOut());
	}

	IEnumerator DoFadeOut(){
		globalLeaderboardData.Clear ();
		friendsLeaderboardData.Clear ();


		if (leaderboardContents.Count > 0) {
			for (int i=0; i<leaderboardContents.Count; i++) {
				Destroy (leaderboardContents[i].gameObject);
			}
			leaderboardContents.Clear ();
		}
		
		yield return null;
		gameObject.SetActive (false);
	}

	public void FadeIn(){
		if (TG_MobileManager.instance.connected) {
			timescale = Time.timeScale;
			Time.timeScale = 0;
			gameObject.SetActive (true);
			_AssignGlobalScore ();
		} else {
			TG_MobileManager.instance.nextCommand = "showLeaderBoard";
			TG_MobileManager.instance.Connect (false);
		}
	}

	#if UNI_SOCIAL
	private int SortFunction(UM_Score a, UM_Score b){
		if (a.Rank < b.Rank)
			return -1;
		if (a.Rank == b.Rank)
			return 0;
		return 1;
	}
	#endif

	private void _AssignGlobalScore(){
		#if UNI_SOCIAL
		UM_GameServiceManager.ActionScoresListLoaded -= HandleGlobalData;
		UM_GameServiceManager.ActionScoresListLoaded -= HandleFriendsData;
		UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenGlobal;
		UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenFriend;
		
		UM_GameServiceManager.ActionScoresListLoaded += HandleMyScoreThenGlobal;
		LoadGlobalData();
		#endif

		notifText.gameObject.SetActive (false);
	}

	private void _AssignFriendsScore(){
		#if UNI_SOCIAL
		UM_GameServiceManager.ActionScoresListLoaded -= HandleGlobalData;
		UM_GameServiceManager.ActionScoresListLoaded -= HandleFriendsData;
		UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenGlobal;
		UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenFriend;
		
		UM_GameServiceManager.ActionScoresListLoaded += HandleMyScoreThenFriend;
		LoadFriendsData();
		#endif

		notifText.gameObject.SetActive (false);
	}

	public void LoadGlobalData(){
		#if UNI_SOCIAL
		globalText.gameObject.SetActive (true);
		friendText.gameObject.SetActive (false);
		myRankingText.text = "??";
		loadingPanelGO.SetActive (true);
		UM_GameServiceManager.Instance.LoadPlayerCenteredScores(leaderboardID, 1, UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
		ResetLeaderboardContent();
		#endif	
	}

	public void LoadFriendsData(){
		#if UNI_SOCIAL
		globalText.gameObject.SetActive (false);
		friendText.gameObject.SetActive (true);
		myRankingText.text = "??";
		loadingPanelGO.SetActive (true);
		UM_GameServiceManager.Instance.LoadPlayerCenteredScores(leaderboardID, 1, UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS);
		ResetLeaderboardContent();
		#endif
	}

	#if UNI_SOCIAL
	private void HandleMyScoreThenGlobal(UM_LeaderboardResult res){
		UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenGlobal; 
		UM_GameServiceManager.ActionScoresListLoaded += HandleGlobalData; 
		myUmScore = null;
		myUmScore = res.Leaderboard.GetCurrentPlayerScore (UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);

		UM_GameServiceManager.Instance.LoadTopScores(leaderboardID, maxPlayer, UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
	}

	private void HandleMyScoreThenFriend(UM_LeaderboardResult res){
		UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenFriend; 
		UM_GameServiceManager.ActionScoresListLoaded += HandleFriendsData; 
		myUmScore = null;
		myUmScore = res.Leaderboard.GetCurrentPlayerScore (UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS);
		
		UM_GameServiceManager.Instance.LoadTopScores(leaderboardID, maxPlayer, UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS);
	}
	#endif

	#if UNI_SOCIAL
	private void RemoveMyData(List<UM_Score> umScore){
		int size = umScore.Count;
		for (int i=size-1; i>=0; i--) {
			if (umScore[i].Player.PlayerId == TG_MobileManager.instance.playerID) {
				umScore.RemoveAt(i);
			}
		}
	}
	#endif

	#if UNI_SOCIAL
	private void HandleGlobalData(UM_LeaderboardResult res){
			if(res.IsSucceeded) {

				globalLeaderboardData.Clear();
				globalPhotoLoadedCounter = 0;

				List<UM_Score> globalList = new List<UM_Score>();
				globalList = res.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
				globalTempList = new List<UM_Score>();
				RemoveMyData(globalList);

				globalList.Add(myUmScore);
				globalList.Sort(SortFunction);
				
				bool isContainMe = false;
				int size = globalList.Count;
				globalPhotoSize = size;

				for(int i = 0; i < size; i++) {
					globalTempList.Add(globalList[i]);

					LeaderboarData tempLeaderData = new LeaderboarData();
					tempLeaderData.rank = globalList[i].Rank;
					tempLeaderData.name = globalList[i].Player.Name;
					tempLeaderData.score= globalList[i].LongScore;
					tempLeaderData.id = globalList[i].Player.PlayerId;
					tempLeaderData.isMe = false;
					tempLeaderData.index = i;

					if(globalList[i].Player.PlayerId == TG_MobileManager.instance.playerID) {
						myRankingText.text = "" + globalList[i].Rank;
						if (globalList[i].Rank < 0){
							myRankingText.text = "0";
							tempLeaderData.score = 0;
							tempLeaderData.rank = 0;
						}
						tempLeaderData.isMe = true;
					    isContainMe = true;
					}

					if (globalList[i].Player.BigPhoto == null){
						globalList[i].Player.BigPhotoLoaded += delegate(Texture2D tex) {
							tempLeaderData.playerSprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);
							
							if (tempLeaderData != null){
								AsssignPicture(tempLeaderData);
							}

							globalPhotoLoadedCounter++;
							if (globalPhotoLoadedCounter >= globalPhotoSize){
								MakeListenersNull();
							}
						};
						globalList[i].Player.LoadBigPhoto();
					}else{
						tempLeaderData.playerSprite = Sprite.Create(globalList[i].Player.BigPhoto, new Rect(0f,0f,globalList[i].Player.BigPhoto.width,globalList[i].Player.BigPhoto.height), Vector2.zero);
					
						if (tempLeaderData != null){
							AsssignPicture(tempLeaderData);
						}
						globalPhotoLoadedCounter++;
					}
					
					globalLeaderboardData.Add(tempLeaderData);
				}
				
				if (!isContainMe) {
					UM_Score tempUmScore = res.Leaderboard.GetCurrentPlayerScore (UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
					LeaderboarData tempLeaderData = new LeaderboarData();
					tempLeaderData.rank = tempUmScore.Rank;
					tempLeaderData.name = tempUmScore.Player.Name;
					tempLeaderData.score= tempUmScore.LongScore;
					tempLeaderData.id = tempUmScore.Player.PlayerId;
					tempLeaderData.isMe = true;
					tempLeaderData.index = size;
					
					myRankingText.text = "" + tempUmScore.Rank;
					if (tempUmScore.Rank < 0){
						myRankingText.text = "0";
						tempLeaderData.score = 0;
						tempLeaderData.rank = 0;
					}
					
					globalLeaderboardData.Add(tempLeaderData);
				}

				loadingPanelGO.SetActive (false);
				UM_GameServiceManager.ActionScoresListLoaded -= HandleGlobalData;
				SpawnLeaderboardContent (globalLeaderboardData.Count, globalLeaderboardData);

			} else if(res.Error != null) {
				loadingPanelGO.SetActive (false);
				notifText.gameObject.SetActive (true);
			} else if(res.IsFailed) {
				loadingPanelGO.SetActive (false);
				notifText.gameObject.SetActive (true);
			}
	}
	#endif

	#if UNI_SOCIAL
	private void HandleFriendsData(UM_LeaderboardResult res){
			if(res.IsSucceeded) {		

				friendsLeaderboardData.Clear();
				friendPhotoLoadedCounter = 0;

				List<UM_Score> friendsList = new List<UM_Score>();
				friendsList = res.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS);
				friendsTempList = new List<UM_Score>();
				RemoveMyData(friendsList);
			
				friendsList.Add(myUmScore);
				friendsList.Sort(SortFunction);

				bool isContainMe = false;
				int size = friendsList.Count;
				friendPhotoSize = size;
				for(int i = 0; i < size; i++) {
					friendsTempList.Add(friendsList[i]);

					LeaderboarData tempLeaderData = new LeaderboarData();
					tempLeaderData.rank = friendsList[i].Rank;
					tempLeaderData.name = friendsList[i].Player.Name;
					tempLeaderData.score= friendsList[i].LongScore;
					tempLeaderData.id = friendsList[i].Player.PlayerId;
					tempLeaderData.isMe = false;
					tempLeaderData.index = i;

					if(friendsList[i].Player.PlayerId == TG_MobileManager.instance.playerID) {
						myRankingText.text = "" + friendsList[i].Rank;
						if (friendsList[i].Rank < 0){
							myRankingText.text = "0";
							tempLeaderData.score = 0;
							tempLeaderData.rank = 0;
						}
						tempLeaderData.isMe = true;
						isContainMe = true;
					}

					if (friendsList[i].Player.BigPhoto == null){
						friendsList[i].Player.BigPhotoLoaded += delegate(Texture2D tex) {
							tempLeaderData.playerSprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);
							
							if (tempLeaderData != null){
								AsssignPicture(tempLeaderData);
							}

							friendPhotoLoadedCounter++;
							if (friendPhotoLoadedCounter >= friendPhotoSize){
								MakeListenersNull();
							}
						};
						friendsList[i].Player.LoadBigPhoto();
					}else{
						tempLeaderData.playerSprite = Sprite.Create(friendsList[i].Player.BigPhoto, new Rect(0f,0f,friendsList[i].Player.BigPhoto.width,friendsList[i].Player.BigPhoto.height), Vector2.zero);
					
						if (tempLeaderData != null){
							AsssignPicture(tempLeaderData);
						}
						friendPhotoLoadedCounter++;
					}
					
					friendsLeaderboardData.Add(tempLeaderData);
				}

				if (!isContainMe) {
					UM_Score tempUmScore = res.Leaderboard.GetCurrentPlayerScore (UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS);
					LeaderboarData tempLeaderData = new LeaderboarData();
					tempLeaderData.rank = tempUmScore.Rank;
					tempLeaderData.name = tempUmScore.Player.Name;
					tempLeaderData.score= tempUmScore.LongScore;
					tempLeaderData.id = tempUmScore.Player.PlayerId;
					tempLeaderData.isMe = true;
					tempLeaderData.index = size;
					
					myRankingText.text = "" + tempUmScore.Rank;
					if (tempUmScore.Rank < 0){
						myRankingText.text = "0";
						tempLeaderData.score = 0;
						tempLeaderData.rank = 0;
					}
					
					friendsLeaderboardData.Add(tempLeaderData);
				}

				loadingPanelGO.SetActive (false);
				UM_GameServiceManager.ActionScoresListLoaded -= HandleFriendsData;
				SpawnLeaderboardContent (friendsLeaderboardData.Count, friendsLeaderboardData);

			} else if(res.Error != null) {
				loadingPanelGO.SetActive (false);
				notifText.gameObject.SetActive (true);
			} else if(res.IsFailed) {
				loadingPanelGO.SetActive (false);
				notifText.gameObject.SetActive (true);
			}
	}
	#endif

	private void AsssignPicture(LeaderboarData item){
		if (item.index < leaderboardContents.Count) {
			leaderboardContents[item.index].playerImage.sprite = item.playerSprite;
		} else {
			return;
		}
	}

	private void MakeListenersNull(){
		#if UNI_SOCIAL
		if (globalTempList != null) {
			int size = globalTempList.Count;
			for (int i=size-1; i>=0; i--) {
				if (globalTempList[i].Player != null){
					globalTempList[i].Player.ResetDelegate();
				}
			}
		}
		
		if (friendsTempList != null) {	
			int size = friendsTempList.Count;
			for (int i=size-1; i>=0; i--) {
				if (friendsTempList[i].Player != null){
					friendsTempList[i].Player.ResetDelegate();
				}
			}
		}
		#endif
	}

	private void ResetLeaderboardContent(){
		if (leaderboardContents.Count > 0) {
			for (int i=0; i<leaderboardContents.Count; i++){
				TG_LeaderboardItem tempLeaderboardItem = leaderboardContents[i];
				tempLeaderboardItem.rankText.text = "?";
				tempLeaderboardItem.nameText.text = "?";
				tempLeaderboardItem.scoreText.text = "?";
				tempLeaderboardItem.playerImage.sprite = null;
				tempLeaderboardItem.gameObject.SetActive (false);
			}
		}
	}

	private void SpawnLeaderboardContent(int playerSize, List<LeaderboarData> list){
		if (leaderboardContents.Count == playerSize) {
			for (int i=0; i<playerSize; i++) {
				TG_LeaderboardItem tempLeaderboardItem = leaderboardContents[i];
				tempLeaderboardItem.gameObject.SetActive (true);
				tempLeaderboardItem.rankText.text = "" + list[i].rank;
				tempLeaderboardItem.nameText.text = "" + list[i].name;
				tempLeaderboardItem.scoreText.text = "" + list[i].score;
				tempLeaderboardItem.playerImage.sprite = list[i].playerSprite;

				if (list[i].isMe)
					tempLeaderboardItem.ChangeColor(Color.red);
				else
					tempLeaderboardItem.ChangeColor(Color.white);
			}
		} else if (leaderboardContents.Count > playerSize) {
			for(int i=0; i<leaderboardContents.Count; i++){
				TG_LeaderboardItem tempLeaderboardItem = leaderboardContents[i];
				if (i < playerSize){
					tempLeaderboardItem.rankText.text = "" + list[i].rank;
					tempLeaderboardItem.nameText.text = "" + list[i].name;
					tempLeaderboardItem.scoreText.text = "" + list[i].score;
					tempLeaderboardItem.playerImage.sprite = list[i].playerSprite;
					tempLeaderboardItem.gameObject.SetActive (true);
					
					if (list[i].isMe)
						tempLeaderboardItem.ChangeColor(Color.red);
					else
						tempLeaderboardItem.ChangeColor(Color.white);
				}else{
					tempLeaderboardItem.gameObject.SetActive (false);
				}
			}
		} else {
			// Fewer rows than players: the hidden rows of the last list go, and a full set is made.
			for (int i=0; i<leaderboardContents.Count; i++)
				Destroy (leaderboardContents[i].gameObject);
			leaderboardContents.Clear ();
			for (int i=0; i<playerSize; i++){
				GameObject tempPrefab = Instantiate(contentPrefab);
				tempPrefab.SetActive(true);
				
				RectTransform tempRect = tempPrefab.GetComponent<RectTransform> ();
				tempRect.SetParent (contentPanel, false);
				tempRect.localScale = Vector2.one;
				
				TG_LeaderboardItem tempLeaderboardItem = tempPrefab.GetComponent<TG_LeaderboardItem> ();
				leaderboardContents.Add (tempLeaderboardItem);
					
				tempLeaderboardItem.rankText.text = "" + list[i].rank;
				tempLeaderboardItem.nameText.text = "" + list[i].name;
				tempLeaderboardItem.scoreText.text = "" + list[i].score;
				tempLeaderboardItem.playerImage.sprite = list[i].playerSprite;
				
				if (list[i].isMe)
					tempLeaderboardItem.ChangeColor(Color.red);
				else
					tempLeaderboardItem.ChangeColor(Color.white);
			}
		}
	}

	private void ListenToInput(){
		if (TG_StaticVars.instance == null)
			return;
		if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
			return;

		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z)){
			FadeOut();
		}
	}

	[System.Serializable]
	public class LeaderboarData{
		public string name;
		public int rank;
		public long score;
		public Sprite playerSprite;
		public int index;
		public string id;
		public bool isMe;
	}
}
