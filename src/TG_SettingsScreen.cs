/*
 * Drives the settings panel in two layouts: Show for the main menu and ShowOnInGame for the pause
 * view, with inGame recording which one is open. Start wires each button to a handler. The sound
 * and tutorial toggles swap which of a paired on/off button is visible and push the change to the
 * sound or game manager, and the tutorial toggle also saves. While the menu layout is open, Update
 * keeps the login and logout buttons matched to the backend connection every frame. Escape or Z
 * closes the daily reward screen or this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TG_SettingsScreen : MonoBehaviour {

    public Button soundOn;
    public Button soundOff;
    public Button creditButton;
    public Button back;
    public Button resumeButton;
    public Button languageButton;
    public Button tutorialOn;
    public Button tutorialOff;
    public Button retryButton;
    public Button loginButton;
    public Button logoutButton;
    public Button dailyRewardButton;

    public Image whiteBG;
    public Image purpleBGTop;
    public Image purpleBGBot;
    public Image checkerBG;
    public Text title;
    public TG_LanguageScreen languageScreen;

    /// <summary>
    /// True while the pause layout from ShowOnInGame is open. Update reads it to skip the per-frame
    /// login/logout refresh, since that layout keeps both buttons hidden.
    /// </summary>
    bool inGame;
    // Use this for initialization
    void Start() {
        //initialize button click
        soundOn.onClick.AddListener(MakeSoundOff);
        // soundOff is the button shown while muted, so clicking it turns sound back on, and
        // soundOn, wired above, does the reverse. The tutorial pair below uses the same crossed
        // pattern.
        soundOff.onClick.AddListener(MakeSoundOn);
        creditButton.onClick.AddListener(ShowCreditScreen);
        back.onClick.AddListener(Hide);
        resumeButton.onClick.AddListener(Hide);
        languageButton.onClick.AddListener(ShowLanguageSelection);
        tutorialOn.onClick.AddListener(MakeTutorialOff);
        tutorialOff.onClick.AddListener(MakeTutorialOn);
        retryButton.onClick.AddListener(RetryGame);
        loginButton.onClick.AddListener(Login);
        logoutButton.onClick.AddListener(Logout);
        dailyRewardButton.onClick.AddListener(ShowDailyReward);
    }

    // Update is called once per frame
    void Update() {
        // Back-key handling runs in both layouts, but the login button sync runs only on the main
        // menu. In game, forcing those buttons visible each frame would undo ShowOnInGame hiding
        // them.
        ListenToInput();
        if (!inGame)
        {
            DisplayLogButton();
        }
    }

    //restart the level by loading the in-game scene
    void RetryGame()
    {
        TG_SoundManager.instance.PlayClickSound();
        // sceneName must be set before FadeIn, because the transition loads whatever sceneName
        // holds once its fade-to-opaque tween completes.
        TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
        TG_Transition.instance.FadeIn();
    }

    //initialize what button that need to be display
    public void Initialize()
    {
        // Shows exactly one of the two sound buttons to match the sound manager. Show and
        // ShowOnInGame both call this, so the toggle reflects the current state each time the
        // panel opens.
        if (TG_SoundManager.instance.isSoundOn)
        {
            soundOn.gameObject.SetActive(true);
            soundOff.gameObject.SetActive(false);
        }
        else
        {
            soundOn.gameObject.SetActive(false);
            soundOff.gameObject.SetActive(true);
        }
    }

    void ListenToInput()
    {
        //if any other screen is active then don't write on this function because  this function define when user press back it will close this screen
        if (TG_StaticVars.instance == null)
        {
            return;
        }
        // Each early return leaves the back key to an overlay on top of this panel, so one press
        // doesn't close both. Without TG_StaticVars those overlays can't be checked, so nothing
        // happens.
        if (TG_StaticVars.instance.creditScreen.gameObject.activeInHierarchy)
        {
            return;
        }
        if (languageScreen.gameObject.activeInHierarchy)
        {
            return;
        }

        // Escape is also what Unity reports for the Android back button. An open daily reward
        // screen is closed first, and only a press with it closed hides this panel.
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
        {
            if(TG_StaticVars.instance.dailyRewardScreen.gameObject.activeInHierarchy)
            {
                TG_StaticVars.instance.dailyRewardScreen.gameObject.SetActive(false);
            }
            else
            {
                Hide();
            }
        }
    }

    //connect to backend (login)
    void Login()
    {
        TG_SoundManager.instance.PlayClickSound();
        // Connects only when not already connected, so repeated taps don't start a second
        // connection; Logout mirrors this check.
        if(!TG_MobileManager.instance.connected)
        {
            TG_MobileManager.instance.nextCommand = string.Empty;
            TG_MobileManager.instance.Connect(true);
            Debug.Log("Login");
        }
    }

    //disconnect backend (logout)
    void Logout()
    {
        TG_SoundManager.instance.PlayClickSound();
        if (TG_MobileManager.instance.connected)
        {
            TG_MobileManager.instance.Disconnect();
            Debug.Log("Logout");
        }
    }

    //display login or logout button
    void DisplayLogButton()
    {
        loginButton.gameObject.SetActive(!TG_MobileManager.instance.connected);
        logoutButton.gameObject.SetActive(TG_MobileManager.instance.connected);
    }

    //when tutorial is on
    void MakeTutorialOn()
    {
        TG_SoundManager.instance.PlayClickSound();
        tutorialOn.gameObject.SetActive(true);
        tutorialOff.gameObject.SetActive(false);
        TG_GameManager.instance.tutorialOn = true;
        // SetTutorial is called only before a run has started. Mid-run, the flag is changed and
        // saved without calling it.
        if(!TG_StaticVars.instance.gameStarted)
        {
            TG_StaticVars.instance.SetTutorial();
        }
        TG_SaveLoad.Save();
    }

    //when tutorial is off
    void MakeTutorialOff()
    {
        TG_SoundManager.instance.PlayClickSound();
        tutorialOn.gameObject.SetActive(false);
        tutorialOff.gameObject.SetActive(true);
        TG_GameManager.instance.tutorialOn = false;
        if (!TG_StaticVars.instance.gameStarted)
        {
            TG_StaticVars.instance.SetTutorial();
        }
        TG_SaveLoad.Save();
    }

    //show language selection on settings screen
    void ShowLanguageSelection()
    {
        TG_SoundManager.instance.PlayClickSound();
        languageScreen.gameObject.SetActive(true);
        languageScreen.Show();
    }

    //for show screen on main menu
    public void Show()
    {
         // Main menu layout. The login pair is set from the connection state here, so it is
         // correct on the first frame before Update takes over.
         inGame = false;
        gameObject.SetActive(true);
        resumeButton.gameObject.SetActive(false);
        retryButton.gameObject.SetActive(false);
        back.gameObject.SetActive(true);
        creditButton.gameObject.SetActive(true);
        dailyRewardButton.gameObject.SetActive(true);
        if (TG_MobileManager.instance.connected)
        {
            loginButton.gameObject.SetActive(false);
            logoutButton.gameObject.SetActive(true);
        }
        else
        {
            loginButton.gameObject.SetActive(true);
            logoutButton.gameObject.SetActive(false);
        }
        // Color is a struct, so it is copied, its alpha changed and the copy assigned back. Alpha
        // 1 makes the white background opaque here, against 0.5 in the pause layout.
        Color colorTemp = whiteBG.color;
        colorTemp.a = 1f;
        whiteBG.color = colorTemp;
        checkerBG.gameObject.SetActive(true);
        title.gameObject.SetActive(true);
        Initialize();
        if (TG_GameManager.instance.tutorialOn)
        {
            tutorialOn.gameObject.SetActive(true);
            tutorialOff.gameObject.SetActive(false);
        }
        else
        {
            tutorialOn.gameObject.SetActive(false);
            tutorialOff.gameObject.SetActive(true);
        }
        TG_GoogleAnalyticManager.instance.TrackScreen("Setting Screen");
        Dictionary<string, string> dictTemp = new Dictionary<string, string>();
        dictTemp.Add("Screen", "Setting Screen");
        TG_Appflyer.instance.TrackRichEvent("Game Screen", dictTemp);
    }

    //for show screen  ingame (in game scene)
    public void ShowOnInGame()
    {
        // Pause layout. Only the resume, retry, sound, tutorial and language controls remain, and
        // the purple, checker and title decoration is hidden so the game shows through the
        // half-transparent white background.
        inGame = true;
        gameObject.SetActive(true);
        resumeButton.gameObject.SetActive(true);
        retryButton.gameObject.SetActive(true);
        back.gameObject.SetActive(false);
        creditButton.gameObject.SetActive(false);
        loginButton.gameObject.SetActive(false);
        logoutButton.gameObject.SetActive(false);
        dailyRewardButton.gameObject.SetActive(false);
        Color colorTemp = whiteBG.color;
        colorTemp.a = 0.5f;
        whiteBG.color = colorTemp;
        purpleBGBot.gameObject.SetActive(false);
        purpleBGTop.gameObject.SetActive(false);
        checkerBG.gameObject.SetActive(false);
        title.gameObject.SetActive(false);
        Initialize();
        if (TG_GameManager.instance.tutorialOn)
        {
            tutorialOn.gameObject.SetActive(true);
            tutorialOff.gameObject.SetActive(false);
        }
        else
        {
            tutorialOn.gameObject.SetActive(false);
            tutorialOff.gameObject.SetActive(true);
        }
    }

    //for hide screen
    public void Hide()
    {
        TG_SoundManager.instance.PlayClickSound();
        // Time resumes only when the tutorial isn't holding the pause. TG_TutorialScreen sets
        // tutorialPaused and timeScale 0 together, and resuming here would run the game under an
        // open tutorial message.
        if (!TG_StaticVars.instance.tutorialPaused)
        {
            Time.timeScale = 1;
        }
        gameObject.SetActive(false);
    }

    //for turn off sound
    void MakeSoundOff()
    {
        soundOff.gameObject.SetActive(true);
        soundOn.gameObject.SetActive(false);
        TG_SoundManager.instance.MuteAll();
        TG_SoundManager.instance.PlayClickSound();
    }

    //for turn on sound
    void MakeSoundOn()
    {
        soundOff.gameObject.SetActive(false);
        soundOn.gameObject.SetActive(true);
        TG_SoundManager.instance.EnableAll();
        TG_SoundManager.instance.PlayClickSound();
    }


    void ShowCreditScreen()
    {
        TG_SoundManager.instance.PlayClickSound();
        TG_StaticVars.instance.creditScreen.Show();
    }

    void ShowDailyReward()
    {
        // The screen is activated before Show(true) is called on it. ListenToInput checks that
        // same active state to decide whether Escape closes it.
        TG_StaticVars.instance.dailyRewardScreen.gameObject.SetActive(true);
        TG_StaticVars.instance.dailyRewardScreen.Show(true);
    }
}
