/*
 * Runs the end-of-run results screen. Awake folds this run's distance into the accumulated
 * destination distance, saves, and wires every button. FadeIn swaps in the current hero, zeroes
 * the counters and picks a title. StartAnimating then chains three DOTween count-ups: distance,
 * then coins, then the destination slider. Any new touch, or the chain's own end, jumps each stage
 * to its final value. Update refreshes the wallet and redraws the gatcha, gift, ads and share
 * buttons every frame from shared singletons. Escape or Z restarts only after the chain has
 * finished and no overlay screen is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;

public class TG_ResultScreen : MonoBehaviour
{
	/// <summary>
	/// Groups the widgets of the four bonus buttons. Update shows the icon and description when an
	/// action is available, and the notice and remaining text when it is not.
	/// </summary>
	[SerializeField]
	private BonusButtons bonusButton;

	[Header("Option Buttons")]
	public Button playButton;
	public Button challengeButton;
	public Button hostageButton;
	public Button settingButton;

	[Header("Others")]
    public Text coinText;
    public Text diamondText;
    public Image iconCage;
    public Text titleText;
    public Text distanceText;
	public Text bestDistanceText;
	public Text coinsEarned;
	public Text newBest;
	public ParticleSystem particle;

	public GameObject heroPlaceHolder;

	public Slider slider;
	public Text destinationValue;
	/// <summary>
	/// Integer that the slider tween drives, from the pre-run accumulated distance up to the new
	/// total.
	/// </summary>
	public int destinationCurrent;
	public ParticleSystem destParticle;

	/// <summary>
	/// Stops the destination particle from playing twice. Both the per-tick update and the end
	/// handler can reach a full slider.
	/// </summary>
	private bool destParticlePlayed = false;
	private Tweener destTween;

	public int heroLayerOrder;

	private int distCurrent;
	private int coinCurrent;

	private Tweener distTween;
	private Tweener coinTween;

	public List<Text> phrases;
	private Texture2D snapShot;
	/// <summary>
	/// The accumulated distance from before this run, captured in Awake. It is the start value of
	/// the slider animation.
	/// </summary>
	private float distanceLast;
	/// <summary>
	/// Set only when the destination stage ends. It enables keyboard restart and makes the
	/// remaining tween updates skip to their end.
	/// </summary>
	private bool animationComplete = false;

	/// <summary>
	/// Debounce flag for the princess and hero-selection actions. FadeInMakeFalse clears it 0.7 s
	/// later.
	/// </summary>
	private bool fadingIn = false;
	private int phraseIndex;

	#region Logic
    private void Awake()
    {
        coinText.text = "" + TG_Statistic.instance.coinWallet;
        diamondText.text = "" + TG_Statistic.instance.gem;

        bonusButton.gatchaButton.onClick.AddListener(ShowGatcha);
        bonusButton.giftButton.onClick.AddListener(ShowGift);
        bonusButton.adsButton.onClick.AddListener(ShowAds);
        bonusButton.shareButton.onClick.AddListener(ShareToFacebook);

        challengeButton.onClick.AddListener(GoToChallenge);
        playButton.onClick.AddListener(Restart);
        hostageButton.onClick.AddListener(GoToHeroSelection);
        settingButton.onClick.AddListener(ShowSetting);

        newBest.enabled = false;

        // Read the old total before adding this run. If these two lines were swapped, the slider
        // would start from the new total and show no progress. Example: last 300 plus current 200
        // makes the statistic 500, while the field keeps 300.
        distanceLast = TG_Statistic.instance.distanceLast;
        TG_Statistic.instance.distanceLast += TG_Statistic.instance.distanceCurrent;


        // Shows the pre-run progress. With 300 and a destination of 1000, the text reads "300/1000
        // M" and the slider sits at 0.3 until the count-up moves it toward 500.
        SetSliderPercentage(distanceLast, TG_Statistic.instance.distanceLast, TG_Statistic.instance.destinationCurrent);

        if (TG_FacebookController.instance != null && TG_FacebookController.instance.GetLoginStatus())
        {
            TG_FacebookController.instance.StartSendingMyBestDistance();
        }
        // Saves after the accumulated distance has changed, so the new total persists even if the
        // screen is left early.
        TG_SaveLoad.Save();
    }

	private void Start()
	{
        bonusButton.shareButton.gameObject.SetActive(true);
	}

	private void OnEnable()
	{
		TG_DataFunction.instance.SaveOnline();
	}

    private void Update()
	{
		// Runs before everything else so a touch that begins this frame finishes the distance and
		// coin tweens at once.
		CheckInput();

        coinText.text = "" + TG_Statistic.instance.coinWallet;
        diamondText.text = "" + TG_Statistic.instance.gem;

        if (animationComplete)
			ListenToInput();

        #region BonusButton
        #region gatcha
        // Example: price 500 with a wallet of 320 shows "180" as the coins still needed and
        // disables the button.
        if (TG_Statistic.instance.coinWallet >= TG_StaticVars.instance.gatchaScreen.price)
        {
            bonusButton.gatchaButton.gameObject.SetActive(true);
            bonusButton.gatchaIcon.gameObject.SetActive(true);
            bonusButton.gatchaDescText.gameObject.SetActive(true);

            bonusButton.gatchaNotif.gameObject.SetActive(false);
            bonusButton.gatchaRemaining.gameObject.SetActive(false);

            bonusButton.gatchaButton.interactable = true;

        }
        else
        {
            int coinsShort = TG_StaticVars.instance.gatchaScreen.price - TG_Statistic.instance.coinWallet;
            bonusButton.gatchaButton.gameObject.SetActive(true);
            bonusButton.gatchaIcon.gameObject.SetActive(false);
            bonusButton.gatchaDescText.gameObject.SetActive(false);

            bonusButton.gatchaNotif.gameObject.SetActive(true);
            bonusButton.gatchaRemaining.gameObject.SetActive(true);

            bonusButton.gatchaButton.interactable = false;

            bonusButton.gatchaRemaining.text = "" + coinsShort;
        }
        #endregion
        #region gift
        if (TG_DataFunction.instance.gameData.giftTime > 0)
        {
            // The timer is rounded up to whole seconds and split into hours and minutes. Minutes
            // below 59 get one added, so the display rounds up. Example: 3725 s gives hours 1 and
            // minutes 2, shown as "01h:03m".
            int totalSeconds = Mathf.CeilToInt(TG_DataFunction.instance.gameData.giftTime);

            int hours = totalSeconds / 3600;
            int minutes = Mathf.CeilToInt((totalSeconds % 3600) / 60);

            string Hstring = "" + hours;
            if (hours < 10) { Hstring = "0" + hours; }

            int m = minutes;
            if (minutes < 59) { m = minutes + 1; }

            string Minstring = "" + m;
            if (m < 10) { Minstring = "0" + m; }

            bonusButton.giftIcon.gameObject.SetActive(false);
            bonusButton.giftDescText.gameObject.SetActive(false);

            bonusButton.giftNotif.gameObject.SetActive(true);
            bonusButton.giftRemaining.gameObject.SetActive(true);

            bonusButton.giftButton.interactable = false;

            bonusButton.giftRemaining.text = Hstring + "h:" + Minstring + "m";
        }
        else
        {
            bonusButton.giftIcon.gameObject.SetActive(true);
            bonusButton.giftDescText.gameObject.SetActive(true);

            bonusButton.giftNotif.gameObject.SetActive(false);
            bonusButton.giftRemaining.gameObject.SetActive(false);

            bonusButton.giftButton.interactable = true;
        }
        #endregion
        #region ads

        // When a rewarded ad has been shown and the delay has already run out, neither branch
        // changes anything. The buttons keep their previous state.
        if (TG_AdsManager.instance.rewardedAdsShown)
        {
            if (TG_AdsManager.instance.rewardedDelayCounter > 0)
            {
                int totalSeconds = Mathf.CeilToInt(TG_AdsManager.instance.rewardedDelayCounter);

                int hours = totalSeconds / 3600;
                int minutes = Mathf.CeilToInt((totalSeconds % 3600) / 60);

                string Hstring = "" + hours;
                if (hours < 10) { Hstring = "0" + hours; }

                int m = minutes;
                if (minutes < 59) { m = minutes + 1; }

                string Minstring = "" + m;
                if (m < 10) { Minstring = "0" + m; }

                bonusButton.adsButton.gameObject.SetActive(true);
                bonusButton.adsIcon.gameObject.SetActive(false);
                bonusButton.adsDescText.gameObject.SetActive(false);

                bonusButton.adsNotif.gameObject.SetActive(true);
                bonusButton.adsRemaining.gameObject.SetActive(true);

                bonusButton.giftButton.gameObject.SetActive(true);

                bonusButton.adsButton.interactable = false;

                bonusButton.adsRemaining.text = Hstring + "h:" + Minstring + "m";
            }
        }
        else
        {
            bonusButton.adsButton.gameObject.SetActive(true);
            bonusButton.adsIcon.gameObject.SetActive(true);
            bonusButton.adsDescText.gameObject.SetActive(true);

            bonusButton.adsNotif.gameObject.SetActive(false);
            bonusButton.adsRemaining.gameObject.SetActive(false);

            bonusButton.giftButton.gameObject.SetActive(false);

            bonusButton.adsButton.interactable = true;
        }

        #endregion
        #region share/follow
        // Share state is refreshed only while a Facebook controller exists. When the bonus has
        // been claimed, the button stays visible but disabled.
        if (TG_FacebookController.instance != null)
        {
            if (TG_FacebookController.instance.GetBonusStatus())
            {
                bonusButton.shareButton.gameObject.SetActive(true);
                bonusButton.shareIcon.gameObject.SetActive(false);
                bonusButton.shareDescText.gameObject.SetActive(false);

                bonusButton.shareNotif.gameObject.SetActive(true);

                bonusButton.shareButton.interactable = false;
            }
            else
            {
                bonusButton.shareButton.gameObject.SetActive(true);
                bonusButton.shareIcon.gameObject.SetActive(true);
                bonusButton.shareDescText.gameObject.SetActive(true);

                bonusButton.shareNotif.gameObject.SetActive(false);

                bonusButton.shareButton.interactable = true;
            }
        }
        #endregion
        #endregion
    }

	/// <summary>
	/// Keyboard restart is ignored while any overlay screen or a rewarded ad is up. This keeps
	/// Escape from leaving the results screen behind a dialog.
	/// </summary>
	private void ListenToInput()
	{
		if (TG_StaticVars.instance == null)
			return;
		if (TG_StaticVars.instance.hostageSelectionScreen.gameObject.activeInHierarchy)
			return;
		if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
			return;
        if (TG_StaticVars.instance.giftScreen.gameObject.activeInHierarchy)
            return;
        if (TG_StaticVars.instance.gatchaScreen.gameObject.activeInHierarchy)
            return;
        if (TG_StaticVars.instance.adScreen.gameObject.activeInHierarchy)
            return;
        if (TG_StaticVars.instance.shareBonusScreen.gameObject.activeInHierarchy)
            return;
        if (TG_AdsManager.instance.rewardedAdIsShowing)
			return;

        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
        {
			Restart();
		}
    }

	private void ShowAds()
	{
        TG_AdsManager.instance.ShowRewardedAds();
	}

	private void ShowSetting()
	{
        TG_SoundManager.instance.PlayClickSound();
		TG_StaticVars.instance.settingScreen.Show();
	}

    private void ShowGift()
    {
        TG_SoundManager.instance.PlayClickSound();
        TG_StaticVars.instance.giftScreen.Show();
    }

    private void ShowGatcha()
    {
        TG_SoundManager.instance.PlayClickSound();
        TG_StaticVars.instance.gatchaScreen.Show();
    }

    /// <summary>
    /// Runs when the accumulated distance reaches the destination. It resets the total to 0,
    /// advances the destination counter, recomputes the next target and shows an empty slider
    /// against it. The Invoke string must match FadeInMakeFalse exactly.
    /// </summary>
    private void ShowPrincess()
	{
		if (!fadingIn)
		{
			Vector3 scale = iconCage.gameObject.transform.localScale;
			scale.Set(1, 1, 1);
			iconCage.gameObject.transform.localScale = scale;

			TG_Statistic.instance.distanceLast = 0;
			TG_Statistic.instance.destinationCounter++;
			TG_Statistic.instance.CalculateCurrentDestination();
			destinationValue.text = "" + Mathf.Floor(0) + "/" + Mathf.Floor(TG_Statistic.instance.destinationCurrent) + " M";
			slider.value = 0;
			TG_StaticVars.instance.princessScreen.Show();

			fadingIn = true;
			Invoke("FadeInMakeFalse", 0.7f);
		}
	}

	private void FadeInMakeFalse()
	{
		fadingIn = false;
	}

	/// <summary>
	/// Shows valueInitial against valueEnd, rounded down in the text and as a fraction on the
	/// slider. Example: 250.7 of 1000 shows "250/1000 M" and 0.2507.
	/// </summary>
	public void SetSliderPercentage(float valueInitial, float valueStart, float valueEnd)
	{
		destinationValue.text ="" + Mathf.Floor(valueInitial) + "/" + Mathf.Floor(valueEnd) + " M";

		slider.value = valueInitial / valueEnd;
	}

	/// <summary>
	/// Counts from the value captured in Awake up to the statistic's new total over 1.5 s. Both
	/// ends are rounded down to whole metres.
	/// </summary>
	public void StartAnimatingSlider()
	{
		destParticlePlayed = false;
		int Dlast = Mathf.FloorToInt(TG_Statistic.instance.distanceLast);

		destinationCurrent = Mathf.FloorToInt(distanceLast);

		destTween = DOTween.To(() => destinationCurrent, x => destinationCurrent = x, Dlast, 1.5f).OnUpdate(UpdateDestinationText).OnComplete(EndOfAnimatingDestination);

	}

	/// <summary>
	/// On each tick it redraws the text and slider and plays the particle the first time the slider
	/// is full. A new touch, or a finished chain, stops this stage instead.
	/// </summary>
	private void UpdateDestinationText()
	{
		if (!isTouching() && !animationComplete)
		{
			destinationValue.text ="" + Mathf.Floor((float)destinationCurrent) + "/" + Mathf.Floor(TG_Statistic.instance.destinationCurrent) + " M";

			float value = (float)destinationCurrent / TG_Statistic.instance.destinationCurrent;
			slider.value = value;

			if (slider.value >= 1.0f)
			{
				if (!destParticlePlayed)
				{
					destParticlePlayed = true;
					destParticle.Play();
				}
			}

			TG_SoundManager.instance.PlayScoreCalcSound();
		}
		else
		{
			// OnComplete is cleared before the kill, so EndOfAnimatingDestination runs once here
			// rather than twice.
			destTween.OnComplete(null).Kill();
			EndOfAnimatingDestination();
		}
	}

	/// <summary>
	/// Writes the exact final values. It then checks the real totals, not the tweened integer, to
	/// decide whether the destination was reached.
	/// </summary>
	private void EndOfAnimatingDestination()
	{
		destinationValue.text ="" + Mathf.FloorToInt(TG_Statistic.instance.distanceLast) + "/" + Mathf.Floor(TG_Statistic.instance.destinationCurrent) + " M";
		float value = TG_Statistic.instance.distanceLast / TG_Statistic.instance.destinationCurrent;
        slider.value = value;

		if (TG_Statistic.instance.distanceLast >= TG_Statistic.instance.destinationCurrent)
		{
			if (!destParticlePlayed)
			{
				destParticlePlayed = true;
				destParticle.Play();
			}
			// ShowPrincess resets the total and the slider to zero, so the screen then shows the
			// next destination's empty progress.
			ShowPrincess();
		}
		// Marks the whole result sequence as finished, enabling keyboard restart, and plays the
		// second fade-in animation.
		animationComplete = true;
		gameObject.GetComponent<TG_UIAnimations>().FadeIn2();
    }

	private void ShareToFacebook()
	{
        TG_SoundManager.instance.PlayClickSound();
        if (TG_FacebookController.instance != null)
		{
            if (TG_FacebookController.instance.GetLoginStatus())
            {
                TG_FacebookController.instance.FBShare();
            }
			else
			{
				// When not logged in, it starts the login and then tries to share after a fixed
				// half-second wait. The wait does not check whether the login succeeded.
				StartCoroutine(DoLoginAndShare());
			}
		}
	}

	IEnumerator DoLoginAndShare()
	{
		TG_FacebookController.instance.FBLogin();
		yield return new WaitForSeconds(0.5f);
		TG_FacebookController.instance.FBShare();
	}

	/// <summary>
	/// Fades this screen out and the challenges screen in; no cooldown guard applies.
	/// </summary>
	private void GoToChallenge()
	{
        TG_SoundManager.instance.PlayClickSound();
		FadeOut();
		TG_StaticVars.instance.challengesScreen.FadeIn(false);
	}

	private void GoToHeroSelection()
	{
		if (!fadingIn)
		{
            TG_SoundManager.instance.PlayClickSound();
            TG_StaticVars.instance.hostageSelectionScreen.FadeIn();

			fadingIn = true;
			Invoke("FadeInMakeFalse", 0.7f);
		}
	}

	/// <summary>
	/// Points the scene transition at the in-game scene and starts it. The save then runs during
	/// the transition's fade.
	/// </summary>
	private void Restart()
	{
        TG_SoundManager.instance.PlayClickSound();

        TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
        TG_Transition.instance.FadeIn();

        TG_SaveLoad.Save();
	}
	#endregion

	#region UI
	/// <summary>
	/// Must run before StartAnimating, because it zeroes the texts and puts the current hero in
	/// place. The ads button appears only when a rewarded ad is available.
	/// </summary>
	public void FadeIn()
	{
		ChangeToCurrentHero();
		PutTextValues();
		gameObject.GetComponent<TG_UIAnimations>().FadeIn();

		GetRandomTitle();

        bonusButton.gatchaButton.gameObject.SetActive(true);
        bonusButton.shareButton.gameObject.SetActive(true);
        if (TG_AdsManager.instance.IsRewardedAdsAvailable())
        {
            bonusButton.adsButton.gameObject.SetActive(true);
        }
        else
        {
            bonusButton.adsButton.gameObject.SetActive(false);
        }

        if (TG_AdsManager.instance.rewardedDelayCounter <= 0)
        {
            bonusButton.giftDescText.gameObject.SetActive(false);
        }
        else
        {
            bonusButton.giftDescText.gameObject.SetActive(true);
        }


        TG_GoogleAnalyticManager.instance.TrackScreen("Result Screen");

        #region appsflyer Add UI ScreenValue
        Dictionary<string, string> screenName = new Dictionary<string, string>();
        screenName.Add("Screen", "Result Screen");
        TG_Appflyer.instance.TrackRichEvent("Game Screen", screenName);
        #endregion

        // Each result screen shown counts toward the rating prompt. Example: with a threshold of
        // 3, the third showing opens the prompt and resets the count to 0.
        if (TG_MobileManager.instance.rateCanShow && !TG_MobileManager.instance.rateDone)
        {
            TG_MobileManager.instance.rateCounter++;
            if (TG_MobileManager.instance.rateCounter >= TG_MobileManager.instance.rateCounterUntilShowsUp)
            {
                TG_StaticVars.instance.rateUsScreen.Show();
                TG_MobileManager.instance.rateCounter = 0;
            }
        }
    }

    public void FadeOut()
	{
		gameObject.GetComponent<TG_UIAnimations>().FadeOut(0);
		gameObject.GetComponent<TG_UIAnimations>().FadeOut2();
	}

	/// <summary>
	/// Starts the distance, coin and slider chain. If a touch begins on this very frame, the chain
	/// skips straight to final values instead.
	/// </summary>
	public void StartAnimating()
	{
		int Dcurr = Mathf.FloorToInt(TG_Statistic.instance.distanceCurrent);

        if (!isTouching())
        {
            // Tweens the integer distCurrent, which is still 0 or last run's value, up to this
            // run's whole-metre distance in one second.
            distTween = DOTween.To(() => distCurrent, x => distCurrent = x, Dcurr, 1.0f).OnUpdate(UpdateDistanceText).OnComplete(EndOfAnimatingDistance);
        }
        else
        {
            EndOfAnimatingDistance();
            EndOfAnimatingCoin();
            EndOfAnimatingDestination();
        }
	}

	private void UpdateDistanceText()
	{
		if (!isTouching() && !animationComplete)
		{
			if (distanceText != null)
			{
				distanceText.text = "" + distCurrent + " m";
			}
		}
		else
		{
			// OnComplete is removed so the end handler runs only from this branch.
			distTween.OnComplete(null).Kill();
			EndOfAnimatingDistance();
		}
        TG_SoundManager.instance.PlayScoreCalcSound();
    }

	/// <summary>
	/// The new-best check is strict, so equalling the best distance does not count. The handler
	/// starts the coin stage only when a distance text is assigned.
	/// </summary>
	private void EndOfAnimatingDistance()
	{
		if (distanceText != null)
		{
			distanceText.text = "" + Mathf.FloorToInt(TG_Statistic.instance.distanceCurrent) + " m";
            if (TG_Statistic.instance.distanceCurrent > TG_Statistic.instance.distanceBest)
            {
                newBest.enabled = true;
                particle.Play();
                bestDistanceText.text = distanceText.text;
                TG_Statistic.instance.distanceBest = TG_Statistic.instance.distanceCurrent;
            }
            StartAnimatingCoin();
		}
	}

	public void StartAnimatingCoin()
	{
		int Ccurr = Mathf.FloorToInt(TG_Statistic.instance.coinCurrent);
		// The coin tween runs only when at least one coin was earned and nothing asked to skip.
		if (!isTouching() && !animationComplete && Ccurr > 0)
		{
			coinTween = DOTween.To(() => coinCurrent, x => coinCurrent = x, Ccurr, 1.0f).OnUpdate(UpdateCoinText).OnComplete(EndOfAnimatingCoin);
		}
		else
		{
			EndOfAnimatingCoin();
			// Zero coins goes on to the slider's count-up; only a skip ends it at once.
			if (isTouching() || animationComplete)
			{
				EndOfAnimatingDestination();
			}
		}
	}

	/// <summary>
	/// A touch kills this tween without completion and shows the final coin count.
	/// </summary>
	private void UpdateCoinText()
	{
		if (!isTouching())
		{
			coinsEarned.text = "" + coinCurrent;
            TG_SoundManager.instance.PlayScoreCalcSound();
        }
		else
		{
			coinTween.OnComplete(null).Kill();
			EndOfAnimatingCoin();
		}
	}

	/// <summary>
	/// Shows the exact coin total and hands over to the slider stage; every path through the coin
	/// stage ends here.
	/// </summary>
	private void EndOfAnimatingCoin()
	{
		coinsEarned.text = "" + Mathf.FloorToInt(TG_Statistic.instance.coinCurrent);

		StartAnimatingSlider();
	}

	/// <summary>
	/// Kill(true) completes each tween, so its OnComplete runs and the chain moves on to the next
	/// stage's start.
	/// </summary>
	private void CheckInput()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).phase == TouchPhase.Began)
			{
				if (distTween != null)
				{
					distTween.Kill(true);
				}

				if (coinTween != null)
				{
					coinTween.Kill(true);
				}
			}
		}

	}

	/// <summary>
	/// Resets the counters before the count-up so they do not show the previous run's numbers.
	/// </summary>
	private void PutTextValues()
	{
		distanceText.text =0 + " m";
		bestDistanceText.text = "" + Mathf.FloorToInt(TG_Statistic.instance.distanceBest) + " m";
		coinsEarned.text = "" + 0;
	}

	/// <summary>
	/// Needs at least one phrase. The index is kept so ChangeTitleLanguage can reload the same
	/// phrase.
	/// </summary>
	private void GetRandomTitle()
	{
		int index = Random.Range(0, phrases.Count);
		titleText.text = phrases[index].text;
		titleText.font = phrases[index].font;
        titleText.fontSize = phrases[index].fontSize;
		phraseIndex = index;
    }

    /// <summary>
    /// Waits half a second before re-reading the phrase text; only the text is copied, not the font
    /// or size.
    /// </summary>
    public void ChangeTitleLanguage()
    {
        DOVirtual.DelayedCall(0.5f, RealChangeTitle);
    }
    private void RealChangeTitle()
    {
		titleText.text = phrases[phraseIndex].text;
	}

    /// <summary>
    /// Expects the placeholder to have at least one child. It keeps that child's anchored position,
    /// destroys it, and places a fresh instance of the selected costume there.
    /// </summary>
    private void ChangeToCurrentHero()
    {
        Transform t = heroPlaceHolder.transform.GetChild(0);
        Vector2 pos = t.GetComponent<RectTransform>().anchoredPosition;
        Destroy(t.gameObject);

        var current = Instantiate(TG_CostumeManager.instance.selectedCostume.costumeSelectionPrefab);

        Vector3 scale = current.transform.localScale;
        scale.Set(1, 1, 1);
        current.transform.localScale = scale;

        var script = current.GetComponent<TG_HeroSelection>();
        script.ForResultScreen();

        script.character.GetComponent<SpriteRenderer>().sortingOrder = heroLayerOrder;

        // Passing false keeps the prefab's local layout under the placeholder. The saved position
        // is then applied in the parent's space.
        current.transform.SetParent(heroPlaceHolder.transform, false);
        current.GetComponent<RectTransform>().anchoredPosition = pos;
    }
    /// <summary>
    /// True only on the frame a touch starts. Holding a finger down does not count.
    /// </summary>
    private bool isTouching()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                return true;
            }
        }
        return false;
    }
	#endregion

    [System.Serializable]
    public class BonusButtons
    {
        [Header("Gatcha Button")]
        public Button gatchaButton;
        public Image gatchaIcon;
        public Text gatchaDescText;

        public Text gatchaNotif;
        public Text gatchaRemaining;


        [Header("Gift Button")]
        public Button giftButton;
        public Image giftIcon;
        public Text giftDescText;

        public Text giftNotif;
        public Text giftRemaining;

        [Header("Ads Button")]
        public Button adsButton;
        public Image adsIcon;
        public Text adsDescText;

        public Text adsNotif;
        public Text adsRemaining;

        [Header("Share Button")]
        public Button shareButton;
        public Image shareIcon;
        public Text shareDescText;

        public Text shareNotif;
    }
}
