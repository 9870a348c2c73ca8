/*
 * Runs the main-menu overlay: it swaps the title art to match the current language, wires the menu
 * buttons to their handlers, and plays DOTween show and hide animations on the menu elements.
 * Awake caches the title images and the leaderboard button, and Start picks the title sprites.
 * Init must run before Show, Hide, HideSubMenu or MakeHideComplete, because it fills the animation
 * fields they use. The showing and hiding flags stop a transition from being restarted while it
 * runs; MakeShowComplete and MakeHideComplete clear them, and the latter also kills the tweens and
 * deactivates the bar. Scene changes from the buttons all go through the shared transition fade.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class TG_MainMenuBar : MonoBehaviour {

	public GameObject title;
	public GameObject title2;
	public GameObject headquarterButton;
	public GameObject headquarterNotif;
	public GameObject settingButton;
	public GameObject touchToStartText;
	public GameObject moreGamesButton;
	public GameObject flagButton;
	public Image flagImage;
	public GameObject hiderButton;
	public Transform hiderIconTrans;
	public GameObject fbHolderObject;
	public GameObject fbButtonObject;
	public GameObject playButtonObject;
	public GameObject leaderboardButtonObject;
	public GameObject heroButton;

	public TG_LanguageScreen languageScreen;
	public Sprite[] flagSprites;

	/// <summary>
	/// showing and hiding are true while a transition is under way and make a second Show or Hide
	/// call do nothing; showComplete and hideComplete are set only by MakeShowComplete and
	/// MakeHideComplete.
	/// </summary>
	public bool showComplete = false;
	public bool showing = false;
	public bool hideComplete = false;
	public bool hiding = false;
	
	// Used for programmatical tween
	private DOTweenAnimation titleAnim;
	private DOTweenAnimation titleAnim2;
	private DOTweenAnimation headquarterButtonAnim;
	private DOTweenAnimation headquarterNotifAnim;
	private DOTweenAnimation settingButtonAnim;
	private DOTweenAnimation touchToStartAnim;
	private DOTweenAnimation moreGamesAnim;
	private DOTweenAnimation flagAnim;
	private DOTweenAnimation facebookAnim;
	private DOTweenAnimation playServiceAnim;
	private DOTweenAnimation leaderboardAnim;
	private DOTweenAnimation hiderAnim;
	private DOTweenAnimation heroAnim;	

	/// <summary>
	/// True while the setting, more-games, leaderboard and fb buttons are slid out; ShowHideSubMenu
	/// toggles it, and HideSubMenu and Hide reset it together with the hider icon so the icon and
	/// the buttons stay in step.
	/// </summary>
	public bool subMenuShown = false;

	[Header("Localize Title Sprite")]
	[SerializeField] bool localizeTitle = false;
	[SerializeField] TG_MainMenuBar.TitleSprites englishTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites indonesianTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites portugueseTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites vietnameseTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites thaiTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites japaneseTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites koreanTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites germanTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites frenchTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites italianTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites spanishTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites chineseTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites chineseTraditionalTitle;
	[SerializeField] TG_MainMenuBar.TitleSprites russianTitle;

    [System.Serializable]
	public class TitleSprites {
		public Sprite titleSprite;
		public Sprite title2Sprite;
		public bool useTitle2 = false;
	}
	private Image titleImage;
	private Image title2Image;

	private Button leaderboardButton;

	public string heroScene = "SelectHeroScene";
	public string hostageScene = "SelectHostageScene";

	/// <summary>
	/// Caches the Image and Button components that Start, SetSubtitle, SwitchTitle and Update rely
	/// on; title, title2 and leaderboardButtonObject must carry those components or later calls hit
	/// null references.
	/// </summary>
	private void Awake() {
		titleImage = title.GetComponent<Image>();
		title2Image = title2.GetComponent<Image>();

		leaderboardButton = leaderboardButtonObject.GetComponent<Button>();
	}

	void Start () {
		subMenuShown = false;
		// Forces the fb holder active each time the menu starts, whatever its active state in the
		// scene.
		fbHolderObject.SetActive(true);

		if (localizeTitle) {
			SwitchTitle();
		}
		else {
			titleImage.sprite = englishTitle.titleSprite;
			title2Image.sprite = englishTitle.title2Sprite;
		}
	}

	/// <summary>
	/// Must be called before any show or hide method, since they use the animation fields filled
	/// here. AddListener adds rather than replaces, so each extra call to Init registers every
	/// handler once more and a click then runs it that many times.
	/// </summary>
	public void Init() {
		titleAnim = title.GetComponent<DOTweenAnimation>();
		titleAnim2 = title2.GetComponent<DOTweenAnimation>();
		headquarterButtonAnim = headquarterButton.GetComponent<DOTweenAnimation>();
		headquarterNotifAnim = headquarterNotif.GetComponent<DOTweenAnimation>();
		settingButtonAnim = settingButton.GetComponent<DOTweenAnimation>();
		touchToStartAnim = touchToStartText.GetComponent<DOTweenAnimation>();
		moreGamesAnim = moreGamesButton.GetComponent<DOTweenAnimation>();
		flagAnim = flagButton.GetComponent<DOTweenAnimation>();
		facebookAnim = fbButtonObject.GetComponent<DOTweenAnimation>();
		playServiceAnim = playButtonObject.GetComponent<DOTweenAnimation>();
		leaderboardAnim = leaderboardButtonObject.GetComponent<DOTweenAnimation>();
		hiderAnim = hiderButton.GetComponent<DOTweenAnimation>();
		heroAnim = heroButton.GetComponent<DOTweenAnimation>();
		
		settingButton.GetComponent<Button>().onClick.AddListener(ShowSetting);
		headquarterButton.GetComponent<Button>().onClick.AddListener(ShowHeadquarter);
		moreGamesButton.GetComponent<Button>().onClick.AddListener(ShowMoreGames);
		flagButton.GetComponent<Button>().onClick.AddListener(ShowFlag);
		hiderButton.GetComponent<Button>().onClick.AddListener(ShowHideSubMenu);
		leaderboardButtonObject.GetComponent<Button>().onClick.AddListener(ShowLeaderboard);
		heroButton.GetComponent<Button>().onClick.AddListener(ShowHeroSelection);

		TG_StaticVars.instance.languageScreen.Refresh();
	}

	/// <summary>
	/// Runs after a scene loads and sets only the width of the headquarters badge: 100 units when
	/// the HQ manager reports a new event, 48 otherwise. For example a sizeDelta of (48, 40)
	/// becomes (100, 40), keeping the height.
	/// </summary>
	private void OnLevelWasLoaded() {
		bool isNewEvent = TG_HqManager.instance.isNewEvent;
		RectTransform notifRect = headquarterNotif.GetComponent<RectTransform>();

		if (isNewEvent) {
			notifRect.sizeDelta = new Vector2(100f, notifRect.sizeDelta.y);
		}
		else {
			notifRect.sizeDelta = new Vector2(48f, notifRect.sizeDelta.y);
		}
	}

	/// <summary>
	/// Hides the subtitle by making it fully transparent instead of deactivating it, so its
	/// GameObject and tween stay active.
	/// </summary>
	private void SetSubtitle(bool isSet) {
		if (!isSet) {
			title2Image.color = Color.clear;
		}
		else {
			title2Image.color = Color.white;
		}
	}

	/// <summary>
	/// Each frame copies the selected language's flag sprite onto the flag button and enables the
	/// leaderboard button only while the mobile manager reports a connection. Nothing runs until
	/// the static-vars singleton exists, and selectedIndex must be a valid index into languages.
	/// </summary>
	private void Update() {
		if (TG_StaticVars.instance == null) { return;}

		int selected = TG_StaticVars.instance.languageScreen.selectedIndex;
		flagImage.sprite = TG_StaticVars.instance.languageScreen.languages[selected].GetComponent<Image>().sprite;

		leaderboardButton.interactable = TG_MobileManager.instance.connected;
	}

	/// <summary>
	/// Matches languageID as an exact string, so "French (France)" matches but "French" does not;
	/// any unlisted ID falls to the default case and gets the English sprites. Each case sets both
	/// sprites, then shows or hides the subtitle from that language's useTitle2.
	/// </summary>
	public void SwitchTitle() {
		switch (TG_LanguageManager.instance.languageID) {
			case ("English") : {
				titleImage.sprite = englishTitle.titleSprite;
				title2Image.sprite = englishTitle.title2Sprite;
				SetSubtitle(englishTitle.useTitle2);
				break;
			}
			case ("Indonesian") : {
				titleImage.sprite = indonesianTitle.titleSprite;
				title2Image.sprite = indonesianTitle.title2Sprite;
				SetSubtitle(indonesianTitle.useTitle2);
				break;
			}
			case ("Portuguese") : {
				titleImage.sprite = portugueseTitle.titleSprite;
				title2Image.sprite = portugueseTitle.title2Sprite;
				SetSubtitle(portugueseTitle.useTitle2);
				break;
			}
			case ("Vietnamese") : {
				titleImage.sprite = vietnameseTitle.titleSprite;
				title2Image.sprite = vietnameseTitle.title2Sprite;
				SetSubtitle(vietnameseTitle.useTitle2);
				break;
			}
			case ("Thai") : {
				titleImage.sprite = thaiTitle.titleSprite;
				title2Image.sprite = thaiTitle.title2Sprite;
				SetSubtitle(thaiTitle.useTitle2);
				break;
			}
			case ("Japanese") : {
				titleImage.sprite = japaneseTitle.titleSprite;
				title2Image.sprite = japaneseTitle.title2Sprite;
				SetSubtitle(japaneseTitle.useTitle2);
				break;
			}
			case ("Korean") : {
				titleImage.sprite = koreanTitle.titleSprite;
				title2Image.sprite = koreanTitle.title2Sprite;
				SetSubtitle(koreanTitle.useTitle2);
				break;
			}
			case ("German") : {
				titleImage.sprite = germanTitle.titleSprite;
				title2Image.sprite = germanTitle.title2Sprite;
				SetSubtitle(germanTitle.useTitle2);
				break;
			}
			case ("French (France)") : {
				titleImage.sprite = frenchTitle.titleSprite;
				title2Image.sprite = frenchTitle.title2Sprite;
				SetSubtitle(frenchTitle.useTitle2);
				break;
			}
			case ("Italian") : {
				titleImage.sprite = italianTitle.titleSprite;
				title2Image.sprite = italianTitle.title2Sprite;
				SetSubtitle(italianTitle.useTitle2);
				break;
			}
			case ("Spanish") : {
				titleImage.sprite = spanishTitle.titleSprite;
				title2Image.sprite = spanishTitle.title2Sprite;
				SetSubtitle(spanishTitle.useTitle2);
				break;
			}
			case ("Chinese") : {
				titleImage.sprite = chineseTitle.titleSprite;
				title2Image.sprite = chineseTitle.title2Sprite;
				SetSubtitle(chineseTitle.useTitle2);
				break;
			}
			case ("Chinese (Traditional)") : {
				titleImage.sprite = chineseTraditionalTitle.titleSprite;
				title2Image.sprite = chineseTraditionalTitle.title2Sprite;
				SetSubtitle(chineseTraditionalTitle.useTitle2);
				break;
			}
			case ("Russian") : {
				titleImage.sprite = russianTitle.titleSprite;
				title2Image.sprite = russianTitle.title2Sprite;
				SetSubtitle(russianTitle.useTitle2);
				break;
			}
			default : {
				titleImage.sprite = englishTitle.titleSprite;
				title2Image.sprite = englishTitle.title2Sprite;
				SetSubtitle(englishTitle.useTitle2);
				break;
			}
		}
	}

	/// <summary>
	/// Toggles the sub-menu: the hider icon turns to 180 degrees on Z when the buttons slide out
	/// and back to 0 when they slide in. DORestartById replays each tween from its start, even if
	/// the previous one is still running.
	/// </summary>
	void ShowHideSubMenu() {
		TG_SoundManager.instance.PlayClickSound();

		// The Euler angles are copied, edited and written back, because a Vector3 returned by a
		// property can't be changed in place.
		Vector3 hiderAngle = hiderIconTrans.localEulerAngles;

		if (!subMenuShown) {
			hiderAngle.z = 180f;
			hiderIconTrans.localEulerAngles = hiderAngle;
			subMenuShown = true;   

			settingButtonAnim.DORestartById("show");
			moreGamesAnim.DORestartById("show");
			leaderboardAnim.DORestartById("show");
			facebookAnim.DORestartById("show");
		}
		else if (subMenuShown) {
			hiderAngle.z = 0f;
			hiderIconTrans.localEulerAngles = hiderAngle;
			subMenuShown = false;

			settingButtonAnim.DORestartById("hide");
			moreGamesAnim.DORestartById("hide");
			facebookAnim.DORestartById("hide");
			leaderboardAnim.DORestartById("hide");
		}
	}
	
	/// <summary>
	/// Same as the closing branch of ShowHideSubMenu but plays no click sound, and does nothing
	/// when the sub-menu is already closed.
	/// </summary>
	public void HideSubMenu() {
		Vector3 hiderAngle = hiderIconTrans.localEulerAngles;

		if (subMenuShown) {
			hiderAngle.z = 0f;
			hiderIconTrans.localEulerAngles = hiderAngle;
			subMenuShown = false;

			settingButtonAnim.DORestartById("hide");
			moreGamesAnim.DORestartById("hide");
			facebookAnim.DORestartById("hide");
			leaderboardAnim.DORestartById("hide");
		}
	}

	void ShowHostage() {
		TG_SoundManager.instance.PlayClickSound();
		ChangeScene(hostageScene);
	}

	/// <summary>
	/// Opens the language picker and sets Time.timeScale to 0, which freezes anything that runs on
	/// scaled time until another call restores the scale.
	/// </summary>
	void ShowFlag() {
		TG_SoundManager.instance.PlayClickSound();
        
        languageScreen.gameObject.SetActive(true);
        languageScreen.Show();

		Time.timeScale = 0f;
	}

	/// <summary>
	/// Opens an external store page; unlike the other handlers it plays no click sound.
	/// </summary>
	void ShowMoreGames() {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID&hl=en");
	}

	void ShowLeaderboard() {
		TG_SoundManager.instance.PlayClickSound();
		TG_MobileManager.instance.ShowLeaderBoard(false);
	}

	/// <summary>
	/// Opens the settings screen and freezes game time, then stores the current timeScale in the
	/// shared static vars; by that point the value is 0.
	/// </summary>
	void ShowSetting ()
	{
		TG_SoundManager.instance.PlayClickSound();
		TG_StaticVars.instance.settingScreen.Show();
		Time.timeScale = 0f;
		TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale; 
	}

	/// <summary>
	/// Clears the new-event flag before leaving, so OnLevelWasLoaded shows the narrow 48-unit badge
	/// the next time the menu loads.
	/// </summary>
	void ShowHeadquarter() {
		TG_SoundManager.instance.PlayClickSound();
		TG_HqManager.instance.isNewEvent = false;

		ChangeScene("HeadquarterScene");
	}

    void ShowHeroSelection()
    {
        TG_SoundManager.instance.PlayClickSound();
        ChangeScene(heroScene);
    }

	/// <summary>
	/// Stores the target scene name on the shared transition and starts its fade; this method does
	/// not load the scene itself.
	/// </summary>
	void ChangeScene(string sceneName) {
		TG_Transition.instance.sceneName = sceneName;
		TG_Transition.instance.FadeIn();
	}

	/// <summary>
	/// Marks a show transition finished and clears showing, so a later Show call can run again.
	/// </summary>
	public void MakeShowComplete() {
		showComplete = true;
		showing = false;
	}

	/// <summary>
	/// Ends a hide: clears hiding, calls DOKill with complete set to true on each cached animation,
	/// and deactivates the whole bar last.
	/// </summary>
	public void MakeHideComplete() {
		hideComplete = true;
		hiding = false;

		titleAnim.DOKill(true);
		titleAnim2.DOKill(true);
		headquarterButtonAnim.DOKill(true);
		headquarterNotifAnim.DOKill(true);
		settingButtonAnim.DOKill(true);
		touchToStartAnim.DOTogglePause();
		touchToStartAnim.DOKill(true);
		moreGamesAnim.DOKill(true);
		flagAnim.DOKill(true);
		facebookAnim.DOKill(true);
		playServiceAnim.DOKill(true);
		leaderboardAnim.DOKill(true);
		hiderAnim.DOKill(true);
		heroAnim.DOKill(true);

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Plays each element's "show" tween once per transition; calls made while showing is true are
	/// ignored. The setting, more-games, leaderboard and fb buttons are not shown here and appear
	/// only through ShowHideSubMenu. Analytics events are sent only when the analytics singleton
	/// exists.
	/// </summary>
	public void Show() {
		if (!showing) {
			showing = true;
			showComplete = false;

			titleAnim.DOPlayById("show");
			titleAnim2.DOPlayById("show");
			headquarterButtonAnim.DOPlayById("show");
			headquarterNotifAnim.DOPlayById("show");
			touchToStartAnim.DOPlayById("show");
			flagAnim.DOPlayById("show");
			playServiceAnim.DOPlayById("show");
			hiderAnim.DOPlayById("show");
			heroAnim.DOPlayById("show");

			TG_GameManager.instance.mainMenuPlayed = true;

            if (TG_GoogleAnalyticManager.instance != null)
            {
                TG_GoogleAnalyticManager.instance.TrackScreen("Main Screen");
                Dictionary<string, string> trackDictionary = new Dictionary<string, string>();
                trackDictionary.Add("Screen", "Main Screen");
                TG_Appflyer.instance.TrackRichEvent("Game Screen", trackDictionary);
            }            
		}
	}

	/// <summary>
	/// Plays the "hide" tweens, including the fb button, which Show leaves out, and starts the
	/// in-game bar's "fadeIn" tween. If the sub-menu is open, it is closed the same way HideSubMenu
	/// closes it, so the icon and the flag are reset for the next Show.
	/// </summary>
	public void Hide() {	
		if (!hiding) {
			hiding = true;
			hideComplete = false;

			titleAnim.DOPlayById("hide");
			titleAnim2.DOPlayById("hide");
			headquarterButtonAnim.DOPlayById("hide");
			headquarterNotifAnim.DOPlayById("hide");
			touchToStartAnim.DOPlayById("hide");
			flagAnim.DOPlayById("hide");
			facebookAnim.DOPlayById("hide");
			playServiceAnim.DOPlayById("hide");
			hiderAnim.DOPlayById("hide");
			heroAnim.DOPlayById("hide");

			TG_StaticVars.instance.inGameMenuBar.imageParent.GetComponent<DOTweenAnimation>().DOPlayById("fadeIn");

			if (subMenuShown) {
				Vector3 hiderAngle = hiderIconTrans.localEulerAngles;
				hiderAngle.z = 0f;
				hiderIconTrans.localEulerAngles = hiderAngle;
				subMenuShown = false;

				settingButtonAnim.DORestartById("hide");
				moreGamesAnim.DORestartById("hide");
				facebookAnim.DORestartById("hide");
				leaderboardAnim.DORestartById("hide");
			}

			// Reverses the flag that Show set on the game manager.
			TG_GameManager.instance.mainMenuPlayed = false;
		}
	}
}
