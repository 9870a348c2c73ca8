/*
 * Shows the post-run challenges screen: three challenge rows, coin and gem totals, a skip
 * countdown, and buttons for next, achievements and leaderboard. Start caches a TG_ChallengeItem
 * from each row object and fills the rows from TG_ChallengeManager. CheckChallengeCurrent then
 * runs a chain that tweens each row's progress in turn, sharing currentIndex, currentScript,
 * currentChallenge and currentCounter across StartAnimatingChallenge, UpdateChallengeText and
 * EndOfAnimatingChallenge. An incomplete challenge advances the chain at once. A completed one
 * awards coins and waits until PositionBack2 calls CheckNextChallenge. Update refreshes the totals
 * and the countdown each frame, and also polls the escape and Z keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_ChallengesScreen : MonoBehaviour {

	//for obtaining object
	
	public Button nextButton;
	public Button achievementButton;
	public Button leaderboardButton;
	
	public Text coinText;
	public Text diamondText;

	//for holding objects

	public List<GameObject> challengeObjectsCurrent;
	/// <summary>
	/// Rows that ChangeChallenge slides in at the same index as the outgoing current row.
	/// </summary>
	public List<GameObject> challengeObjectsNext;
	public TG_CoinChallengeBonus coinChallengeBonus;

	//for script object

	[HideInInspector]
	public List<TG_ChallengeItem> challengeScriptsCurrent;
	[HideInInspector]
	public List<TG_ChallengeItem> challengeScriptsNext;

	//for internal uses

	[HideInInspector]
	public Tweener[] challengeTweens;
	[HideInInspector]
	public int currentIndex;

	/// <summary>
	/// Int value driven by the DOTween tween and read by UpdateChallengeText on every step.
	/// </summary>
	private int currentCounter;
	private TG_ChallengeItem currentScript;
	private TG_Challenge currentChallenge;
	/// <summary>
	/// Set by FadeOut; once true, CheckChallengeCurrent skips all animation and goes straight to
	/// enabling the buttons.
	/// </summary>
	private bool animationComplete;
	/// <summary>
	/// Set only by EnableSkipButton; until then Update hides the countdown every frame, even while
	/// the skip timer runs.
	/// </summary>
	private bool challengeAnimationCompleted;
	/// <summary>
	/// Blocks repeat GoToResult calls until FadingOutMakeFalse clears it 0.7 s later.
	/// </summary>
	private bool fadingOut;

	public Text SkipAvailable;
	public Text skipText;

	/// <summary>
	/// Listeners are added here rather than in OnEnable, so each is registered once even if the
	/// screen is re-enabled.
	/// </summary>
	void Awake()
    {
    	coinText.text = "" + TG_Statistic.instance.coinWallet;
		diamondText.text = "" + TG_Statistic.instance.gem;

    	nextButton.onClick.AddListener(GoToResult);
    	achievementButton.onClick.AddListener(ShowAchievement);
    	leaderboardButton.onClick.AddListener(ShowLeaderboard);
    }

    void OnEnable()
    {
		// Increments the ads manager's counter each time the screen is enabled, then asks it to
		// show ads.
		TG_AdsManager.instance.deadDelayCounter++;
    	TG_AdsManager.instance.ShowAds();
    }

    // Update is called once per frame
	void Update ()
    {

		if (TG_Statistic.instance == null)
			return;
		
		coinText.text = "" + TG_Statistic.instance.coinWallet;
		diamondText.text = "" + TG_Statistic.instance.gem;

		// While skipTime is positive, the countdown label replaces the per-row skip buttons. The
		// activeInHierarchy checks make the swap happen on a state change, not on every frame.
		if (TG_DataFunction.instance.gameData.skipTime > 0)
		{
			if(!SkipAvailable.gameObject.activeInHierarchy){
				SkipAvailable.gameObject.SetActive(true);
			  	SkipButtonSetActive(false);
			}
			float timeleft =  TG_DataFunction.instance.gameData.skipTime;

			// Example with skipTime 3725: 3725/3600 floors to 1, 125/60 floors to 2, and 3725%60
			// is 5, giving 01:02:05. Hours are not capped, so 100 hours shows as "100".
			int hr = Mathf.FloorToInt(timeleft / 3600);
			int min = Mathf.FloorToInt((timeleft % 3600) / 60);
			int sec = Mathf.FloorToInt(timeleft % 60);

			string hours = "" + hr;
			if (hr < 10){
				hours = "0" + hr;
			}	
				
			string minite = "" + min;
			if (min < 10){
				minite = "0" + min;
			}
			
			string secs = "" + sec;
			if (sec < 10){
				secs = "0" + sec;
			}
			
			// Copies skipText's font and size so the countdown line matches the label text above
			// it.
			SkipAvailable.text = skipText.text + "\n" + hours + ":" + minite + ":" + secs;
			SkipAvailable.font = skipText.font;
			SkipAvailable.fontSize = skipText.fontSize;

			// Keeps the countdown hidden until the progress chain ends. Because it is then
			// inactive, the next frame re-enters the activation branch again.
			if(!challengeAnimationCompleted){
				SkipAvailable.gameObject.SetActive(false);
			}


		}else{
			// Timer expired: hides the countdown once and restores the skip buttons.
			if(SkipAvailable.gameObject.activeInHierarchy){
				SkipAvailable.gameObject.SetActive(false);
				SkipButtonSetActive(true);
			}	
		}


		ListenToInput();
	}

	void ListenToInput()
    {
		if(TG_StaticVars.instance == null)
			return;
		
		// Keys are ignored while the settings screen is open.
		if(TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
			return;
		
		// On Android, Unity reports the back button as escape, so back or Z acts like the next
		// button.
		if ( Input.GetKeyUp("escape") || Input.GetKeyUp(KeyCode.Z))
        {
            GoToResult();
		}
	}

	/// <summary>
	/// Ends the animation phase: unlocks the row skip buttons, shows the countdown, and hides the
	/// shared backgrounds. If skipTime is 0, Update's else branch hides the countdown on the next
	/// frame and re-shows the buttons.
	/// </summary>
	public void EnableSkipButton(){
		int i = 0;
		int m_count = challengeScriptsCurrent.Count;

		for (i = 0; i < m_count; i++) {
			TG_ChallengeItem m_script = challengeScriptsCurrent [i]; 
			if (m_script.skipButton != null) {
				m_script.skipButton.interactable = true;
			}
		}

		SkipAvailable.gameObject.SetActive (true);
		challengeAnimationCompleted = true;

		TG_StaticVars.instance.allBackgrounds.SetActive (false);
	}

	/// <summary>
	/// Rows without a skip button are skipped.
	/// </summary>
	public void SkipButtonSetActive(bool active){
		int i = 0;
		int m_count = challengeScriptsCurrent.Count;

		for (i = 0; i < m_count; i++) {
			TG_ChallengeItem m_script = challengeScriptsCurrent [i]; 
			if (m_script.skipButton != null) {
				m_script.skipButton.gameObject.SetActive(active);
			}
		}
	}
	
	void ShowAchievement(){
		TG_SoundManager.instance.PlayClickSound();
		TG_MobileManager.instance.ShowAchievements();
	}
	
	void ShowLeaderboard(){
		TG_SoundManager.instance.PlayClickSound();
		TG_StaticVars.instance.leaderboardScreen.FadeIn();
	}

	/// <summary>
	/// Saves each time the screen is left, with fadingOut guarding against a double tap.
	/// </summary>
	void GoToResult(){
		if(!fadingOut){
			TG_SoundManager.instance.PlayClickSound();
			FadeOut();
			TG_StaticVars.instance.resultScreen.FadeIn();
			fadingOut = true;
			DOVirtual.DelayedCall(0.7f,FadingOutMakeFalse);
			TG_SaveLoad.Save();
		}
	}

	void FadingOutMakeFalse()
    {
		fadingOut = false;
	}

	/// <summary>
	/// Submits the run distance, floored to an int, as a score. The countdown is hidden until
	/// EnableSkipButton shows it.
	/// </summary>
	public void FadeIn( bool changeMusic = true)
    {
		TG_MobileManager.instance.SubmitScore( Mathf.FloorToInt(TG_Statistic.instance.distanceCurrent));
		SkipAvailable.gameObject.SetActive(false);
		gameObject.GetComponent<TG_UIAnimations>().FadeIn();

		// Appsflyer tracking is also inside this check, so it runs only when the analytics manager
		// exists.
		if(TG_GoogleAnalyticManager.instance!=null)
		{
			TG_GoogleAnalyticManager.instance.TrackScreen("Challenges Screen");
			System.Collections.Generic.Dictionary<string,string> eventValue = new System.Collections.Generic.Dictionary<string, string>();
			eventValue.Add("Screen", "Challenges Screen");
			TG_Appflyer.instance.TrackRichEvent("Game Screen", eventValue);
		}
	}

	/// <summary>
	/// Setting animationComplete here makes any later CheckChallengeCurrent step finish the chain
	/// without animating.
	/// </summary>
	public void FadeOut()
    {
		SkipAvailable.gameObject.SetActive(false);
		animationComplete = true;
		gameObject.GetComponent<TG_UIAnimations>().FadeOut(0);
		nextButton.GetComponent<DOTweenAnimation>().DORestartById("fadeOut");
		achievementButton.GetComponent<DOTweenAnimation>().DORestartById("fadeOut");
		leaderboardButton.GetComponent<DOTweenAnimation>().DORestartById("fadeOut");
	}

	// Use this for initialization
	void Start () {

		// The lists are built here, so they are empty until Start has run.
		challengeScriptsCurrent = new List<TG_ChallengeItem>();
		challengeScriptsNext = new List<TG_ChallengeItem>();
		challengeTweens = new Tweener[3];
		currentIndex = 0;
		int i = 0;
		int m_count = challengeObjectsCurrent.Count;

		//get possible current challenges item

		for (i = 0; i < m_count; i++) {
			TG_ChallengeItem m_script = challengeObjectsCurrent [i].GetComponent<TG_ChallengeItem> (); 
			m_script.Restart ();
			challengeScriptsCurrent.Add (m_script);
		}

		m_count = challengeObjectsNext.Count;

		for (i=0; i < m_count; i++) {
			TG_ChallengeItem m_script = challengeObjectsNext [i].GetComponent<TG_ChallengeItem> ();
			m_script.Restart ();
			challengeScriptsNext.Add (m_script);
		}

		GetChallenges ();


	}

	public void GetChallenges(){
		
		//challenges description

		GetChallengeCurrent(0);
		GetChallengeCurrent(1);
		GetChallengeCurrent(2);
	}

	/// <summary>
	/// While animating, the challenge returned by CheckChallengeCompleted(index) becomes the target
	/// state for the row at index.
	/// </summary>
	public void CheckChallengeCurrent(int index){	

		//animate challenge progress

		if (!animationComplete) {
			currentScript = challengeScriptsCurrent [index];
			currentChallenge = TG_ChallengeManager.instance.CheckChallengeCompleted (index);
			StartAnimatingChallenge (index);
		} else {
			EnableSkipButton ();
			nextButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
			achievementButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
			leaderboardButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
		}
	}

	public void StartAnimatingChallenge(int index){

		//animate challenge completed

		currentCounter = currentScript.currentCounter;
		// No tween is made when the counter has not changed, when it is 0 or less, or when a touch
		// began this frame. Example: the row stored 3 and the challenge now has 7, so the counter
		// tweens from 3 to 7 over 1 second.
		if (currentChallenge.currentCounter == currentScript.currentCounter || currentChallenge.currentCounter <= 0) {
			EndOfAnimatingChallenge ();
		} else if (!isTouching ()) {
			// The getter and setter lambdas let DOTween drive the private int, and OnUpdate
			// redraws the row on every step.
			challengeTweens [index] = DOTween.To (() => currentCounter, x => currentCounter = x, currentChallenge.currentCounter, 1).OnComplete (EndOfAnimatingChallenge).OnUpdate (UpdateChallengeText);
		} else {
			EndOfAnimatingChallenge ();
		}

	}

	void UpdateChallengeText(){
		//update text and the slider for progress

		if (!isTouching ()) {
			TG_SoundManager.instance.PlayScoreCalcSound();
			currentScript.currentProgress.text = "" + currentCounter + "/" + currentChallenge.nextCounter;
			currentScript.slider.value = (float)currentCounter / (float)currentChallenge.nextCounter;
			// Ends the tween as soon as the target is reached, so EndOfAnimatingChallenge runs
			// from this frame, once: a kill on the final step would still run OnComplete, so it is
			// cleared. Only the slot at currentIndex is killed, which assumes index and
			// currentIndex match.
			if (currentCounter >= currentChallenge.currentCounter) {
				if (currentIndex < challengeTweens.Length && challengeTweens [currentIndex] != null) {
					challengeTweens [currentIndex].OnComplete (null).Kill ();
				}
				EndOfAnimatingChallenge ();
			}
		} else {
			// A new touch cuts the tween short. OnComplete is cleared before Kill so
			// EndOfAnimatingChallenge runs once, from here.
			if (currentIndex < challengeTweens.Length && challengeTweens [currentIndex] != null) {
				challengeTweens [currentIndex].OnComplete (null).Kill ();
			}
			EndOfAnimatingChallenge ();
		}

	}

	/// <summary>
	/// Writes the final values no matter where the tween stopped. A completed challenge does not
	/// advance the chain here; PositionBack2 does that later.
	/// </summary>
	void EndOfAnimatingChallenge(){

		currentScript.currentProgress.text = "" + currentChallenge.currentCounter + "/" + currentChallenge.nextCounter;
		currentScript.slider.value = (float) currentChallenge.currentCounter / (float) currentChallenge.nextCounter;

		if (currentChallenge.completed) {

			//completed so award the bonus
			TG_Statistic.instance.coinWallet += currentChallenge.bonusCoin;
			currentScript.CompleteAnimation ();
			currentChallenge.SubmitAchievementComplete();
			
		} else {
			CheckNextChallenge ();
		}

	}

	/// <summary>
	/// Example: currentIndex goes from 2 to 3, which fails the check, so the chain ends and the
	/// buttons fade in.
	/// </summary>
	public void CheckNextChallenge(){
		currentIndex++;
		currentCounter = 0;
		if (currentIndex < 3) {
			CheckChallengeCurrent (currentIndex);
		} else {
			EnableSkipButton ();
			nextButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
			achievementButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
			leaderboardButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
		}
	}

	/// <summary>
	/// Counts only touches in the Began phase, so holding a finger down does not keep skipping.
	/// </summary>
	bool isTouching(){

		for (int i=0; i < Input.touchCount; i++) {
			if (Input.GetTouch (i).phase == TouchPhase.Began)
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Waits 0.5 s, then refreshes only the titles through RealChangeDesc.
	/// </summary>
	public void ChangeDesc(){
		DOVirtual.DelayedCall (0.5f, RealChangeDesc);
	}



	void RealChangeDesc(){
		//change challenge description

		GetChallengeCurrent(0, true);
		GetChallengeCurrent(1, true);
		GetChallengeCurrent(2, true);
	}

	/// <summary>
	/// With textOnly set, only the title changes, and the progress text, slider and checkboxes keep
	/// their values.
	/// </summary>
	public void GetChallengeCurrent(int index, bool textOnly = false){

		//set text and the values of the current playing challenges

		TG_ChallengeItem m_script = challengeScriptsCurrent [index];
		TG_Challenge m_challenge = TG_ChallengeManager.instance.GetChallengeInfo (index);

		m_script.title.text = m_challenge.description;
		m_script.title.font = m_challenge.font;
		m_script.title.fontSize = m_challenge.fontSize;

		if (!textOnly) {
			m_script.currentProgress.text = "" + m_challenge.currentCounter + "/" + m_challenge.nextCounter;

			// The clamp is written back into the challenge object so the slider division never
			// divides by zero. The progress text above still shows the value from before the
			// clamp.
			if (m_challenge.nextCounter <= 0) {
				m_challenge.nextCounter = 1;
			}
				
			m_script.slider.value = (float) m_challenge.currentCounter / (float) m_challenge.nextCounter;
			// This stored counter is the start value for StartAnimatingChallenge's next tween.
			m_script.currentCounter = m_challenge.currentCounter;
			m_script.checkedBox.SetActive (false);
			m_script.uncheckedBox.SetActive (true);
		}

	}

	/// <summary>
	/// Fills the row in the next list the same way, always updating both text and progress.
	/// </summary>
	public void GetChallengeNext(int index){

		//set text and the values of the next set of challenges

		TG_ChallengeItem m_script = challengeScriptsNext [index];
		TG_Challenge m_challenge = TG_ChallengeManager.instance.GetChallengeInfo (index);
		
		m_script.title.text = m_challenge.description;
		m_script.title.font = m_challenge.font;
		m_script.title.fontSize = m_challenge.fontSize;
		m_script.currentProgress.text = "" + m_challenge.currentCounter + "/" + m_challenge.nextCounter;
		
		if (m_challenge.nextCounter <= 0) {
			m_challenge.nextCounter = 1;
		}
		
		m_script.slider.value = (float)m_challenge.currentCounter / (float)m_challenge.nextCounter;
		m_script.currentCounter = m_challenge.currentCounter;
		m_script.checkedBox.SetActive (false);
		m_script.uncheckedBox.SetActive (true);

	}

	/// <summary>
	/// Plays "headOut" on the current row and "headIn" on the next row at the same index.
	/// </summary>
	public void ChangeChallenge(int index){

		//switch challenge position to make it smoother

		TG_ChallengeItem currentChallengeItem = challengeScriptsCurrent [index];
		TG_ChallengeItem nextChallengeItem = challengeScriptsNext [index];

		currentChallengeItem.GetComponent<DOTweenAnimation>().DOPlayById("headOut");
		nextChallengeItem.GetComponent<DOTweenAnimation>().DOPlayById("headIn");

	}

	/// <summary>
	/// Refills the current row at index from the manager, then snaps its local x back to 0.
	/// </summary>
	public void PositionBack1(int index){

		TG_ChallengeItem currentChallengeItem = challengeScriptsCurrent [index];

		GetChallengeCurrent (index);

		Vector3 targetPos = currentChallengeItem.transform.localPosition;
		targetPos.x = 0;
		currentChallengeItem.transform.localPosition = targetPos;

	}

	/// <summary>
	/// Refreshes the current-list row at index through GetChallengeCurrent, then parks the next row
	/// at local x 500. It then resumes the progress chain that EndOfAnimatingChallenge paused on a
	/// completed challenge.
	/// </summary>
	public void PositionBack2(int index){

		TG_ChallengeItem nextChallengeItem = challengeScriptsNext [index];
		GetChallengeCurrent (index);

		Vector3 targetPos = nextChallengeItem.transform.localPosition;
		targetPos.x = 500;
		nextChallengeItem.transform.localPosition = targetPos;


		CheckNextChallenge ();

	}

}
