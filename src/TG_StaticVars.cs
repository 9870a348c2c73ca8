/*
 * A scene-wide singleton holds the run's tuning values, UI and prefab references, and updates them
 * as the run gets longer. Each Update compares the distance in TG_Statistic against difficulty
 * times increaseDifficultyEvery; when that is passed it steps difficulty and moves the ground,
 * building, enemy and missile values toward their limits. Each Update also places papan objects
 * ahead of the player and shows a message when one is passed; both rely on the world bounds that
 * Init computes from the camera. Pause and resume, pooled particle effects and screenshot capture
 * and loading share this object's state. For a screenshot, CaptureScreenShot fills tex2d, and
 * LoadSnapShot then turns it into snapShot and screenShotSprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using DG.Tweening;
using System.IO;

public class TG_StaticVars : MonoBehaviour {
	/// <summary>
	/// Set by the most recent Awake, so other scripts reach this object without a scene lookup.
	/// </summary>
	public static TG_StaticVars instance;
	/// <summary>
	/// Difficulty steps when the distance passes difficulty times this value: with 100, the first
	/// step comes past 100 and the next past 200.
	/// </summary>
	public float increaseDifficultyEvery = 100f;			//score berapa supaya susah	
	public Text textPassed;
	public Text textPassedLocalize;
	public Text textPassedLocalize2;
	public GameObject allBackgrounds;

	public GameObject prefabPapanFoto;
	public List<TG_Papan> papans;
	public TG_Papan papanSendiri;

	public GameObject textPrefab;
	/// <summary>
	/// GetRandomText picks textCurrent from this list and resets textIndex to 0.
	/// </summary>
	public List<string> textsCollect;
	public string textCurrent;
	public int textIndex;
	public float createTextEvery = 100f;	//berapa meter buat text
	public float textChanceAppears = 50f;	//probabilitas muncul text
	public float lastTextPosX;
	public GameObject whiteBG;

	public float groundGapRangeMin = 10f;		//range dari gap
	public float groundGapRangeMax = 50f;
	/// <summary>
	/// Upper cap that Update clamps groundGapRangeMax to after each difficulty step.
	/// </summary>
	public float diffGroundGapMax;
	public float diffGroundGapIncreaseBy = 0.2f;	//added per level
	/// <summary>
	/// Smallest width Update keeps between groundGapRangeMin and groundGapRangeMax, by lowering the
	/// minimum when needed.
	/// </summary>
	public float diffGroundGapRangeMax = 20f;	//max range berapa jarak gap u merubah seberapa sulit
	public float groundHeightDiffMin;	//ketinggian lantai dasar
	public float groundHeightDiffMax = 10f;
	public float diffHeightDiffMax;
	public float diffHeightDiffIncreaseBy = 0.2f;
	public float diffHeightDiffRangeMax = 3f;
	public float diffGroundDistMin;
	public float diffInsideBuildingAppearsRangeMax;
	public float diffInsideBuildingAppearsMin;
	/// <summary>
	/// Viewport y, from 0 at the bottom to 1 at the top, that Init turns into the world height
	/// groundInitY at the player's depth.
	/// </summary>
	public float groundInitYViewPort;
	[HideInInspector]
	public float groundInitY;

	public float cloudSpeedMin;
	public float cloudSpeedMax;
	public float cloudYMin = 39f;						//min posisi awan muncul
	public float cloudYMax = 245f;                      //max posisi awan muncul
	[HideInInspector]
	public GameObject layerInGame;
	[HideInInspector]
	public GameObject layerInGameTemp;
	public GameObject CanvasBackgroundParent;
	public GameObject CloudParent;
	public GameObject Background0Parent;	
	public GameObject Background1Parent;
	public GameObject Background2Parent;
	public GameObject ObjectParent;
	public GameObject GroundParent;
	public GameObject ForegroundParent;
	[HideInInspector]
	public Vector3 prevPlayerPos;
	public Vector3 lastPlayerPos;
	public GameObject player;
	[HideInInspector]
	public float worldWidthAccordingToPlayer;
	[HideInInspector]
	public float worldHeightAccordingToPlayer;
	[HideInInspector]
	public float worldMinXAccordingToPlayer;
	[HideInInspector]
	public float worldMinYAccordingToPlayer;
	[HideInInspector]
	public bool gameStarted;

	public List<GameObject> markerPrefabs;
	public GameObject coinPrefab;
	public GameObject powerupPrefab;
	public float coinSize;
	public List<GameObject> coinLayoutPrefabs;
	public GameObject lampPlayerPrefab;
	public GameObject lampWallPrefab;
	public GameObject glassPrefab;
	public LayerMask layerMaskUI;
	public LayerMask layerMaskGround;
	public LayerMask layerFloor;

	public TG_InGameMenuBar inGameMenuBar;
	public TG_MainMenuBar mainMenuBar;
	public TG_ChallengesScreen challengesScreen;
	public TG_ResultScreen resultScreen;
	public TG_PrincessScreen princessScreen;
	public TG_GiftScreen giftScreen;
	public TG_CreditScreen creditScreen;
	public TG_SettingsScreen settingScreen;
	public TG_GatchaScreen gatchaScreen;
	public TG_PowerUpUI motorPowerUpUI;
	public TG_PowerUpUI dronePowerUpUI;
	public TG_PowerUpUI planePowerUpUI;
	public TG_PowerUpUI horseyPowerUpUI;
	public TG_PowerUpUI shootDronePowerUpUI;
	public TG_PowerUpUI ufoPowerUpUI;	
	public TG_PowerUpUI extraLifeUI;
	public TG_NewHeroJoins newHeroJoinsUI;
	public TG_HostageSelectionScreen hostageSelectionScreen;
	public TG_AdScreen adScreen;
	public TG_AdScreen shareBonusScreen;
	public TG_TutorialScreen tutorialScreen;
	public TG_LanguageScreen languageScreen;
	public TG_RateUsScreen rateUsScreen;
	public TG_LuckySpin luckySpinScreen;
	public TG_LetterUI letterScreen;
	public TG_LeaderboardScreen leaderboardScreen;
	public TG_PlayGamesUI playGamesUI;
	public TG_UpdateScreen updateScreen;
    public TG_DailyRewardScreen dailyRewardScreen;
    public TG_SuperHeroNews newsScreen;
    public GameObject checkInternetScreen;
    public GameObject facebookPanel;

    public GameObject particlePuff;
    public GameObject particleBoom;
    public List<GameObject> particlePow;
    public GameObject particleCrash;
    /// <summary>
    /// Crash effect cooldown: PlayCrashParticleSystem sets the flag, and Update clears it after
    /// particleCrashDelay seconds of scaled time, so a zero time scale holds the cooldown.
    /// </summary>
    private bool isParticleCrashOn;
    private float particleCrashDelay = 1.0f;
    private float particleCrashDelayCounter;

    /// <summary>
    /// Time scale saved by PauseTime, which ResumeTime and GivePlayerPowerUp restore.
    /// </summary>
    public float savedTimeBeforePowerUp = 1f;

    [HideInInspector]
    public int difficulty = 1;

    //spawnsky
    public float startSpawningEnemySkyAfterDist = 100f;
    public float delayEnemySkySpawn = 10f;
    public float delayEnemySkySpawnDecreaseBy = .5f;
    public float delayEnemySkySpawnMin = 3f;
    public float delayEnemySkyBeforeShoot = 2f;
    public float delayEnemySkyBeforeShootDecreaseBy = .1f;
    public float delayEnemySkyBeforeShootMin = 1f;

    //spawnbarrel
    public float startSpawningEnemyBarrelAfterDist = 10f;

    public float totalSpawnEnemyBarrel = 1f;
    public float totalSpawnEnemyBarrelIncreaseBy = 0.1f;
    public float totalSpawnEnemyBarrelMax = 5f;

    public float enemyBarrelDistToPlayerBeforeShooting = 15f;
    public float enemyBarrelDistToPlayerBeforeShootingIncreaseBy = 1f;
    public float enemyBarrelDistToPlayerBeforeShootingMax = 50f;

    //spawnarrow
    public float startSpawningMissileAfterDist = 10f;

    public float delayMissileSpawn = 5f;
    public float delayMissileSpawnDecreaseBy = .1f;
    public float delayMissileSpawnMin = 3f;

    public float delayMissileShow = 4f;
    public float delayMissileShowDecreaseBy = .01f;
    public float delayMissileShowMin = 1f;

    public float groundDistanceMin = 100f;
    public float diffGroundDistDecreaseBy = 1f;
    public float diffGroundDistRangeMax = 10f;
    public float groundDistanceMax = 200f;
    public float insideBuildingAppearsEveryMin = 20f;
    public float insideBuildingAppearsEveryMax = 30f;

    public float diffInsideBuildingAppearsDecreaseBy = 1f;

	[HideInInspector]
	public float groundCreateMinDistanceFromPlayer = 100f;

    private Camera cam;

    public bool zoomIn;
	[HideInInspector]
	public bool isPlayerMoving = true;

	/// <summary>
	/// Once LoadSnapShot has run, it does nothing more; nothing in this class sets this back to
	/// false.
	/// </summary>
	bool loadSnapShotDone;
	public Image tutorialBlind;
	public Transform fingerTap;
	public Transform goTap;
	public Transform enemyTutorial;
    public Transform obsTutorial;
    public Transform coinTutorial;
    public int tutorialStep;
    public bool tutorialPaused;
    public bool tutorialAbleToContinue;
    [HideInInspector]
	public Sprite screenShotSprite;
	/// <summary>
	/// Texture promoted from tex2d by LoadSnapShot; it is destroyed when a newer snapshot replaces
	/// it.
	/// </summary>
	public Texture2D snapShot;
	[HideInInspector]
	public Texture2D tex2d;
	[HideInInspector]
	public bool screenCaptured;
	public bool sharedPicture;
	public bool shareScreenOpened;
	public float shareScreenStartTime;
	public bool canAddDistance;
	public bool tutorialOn = true;

    void Awake(){
		// If an earlier instance is registered, Destroy removes that component, not its
		// GameObject, before this one takes over.
		if(instance != null){
			Destroy(instance);
		}
		instance = this;

		// The camera is cached here because Start and Init convert viewport points through it.
		if (cam == null) {
			cam = Camera.main;
		}
        // These singletons must already exist when Awake runs, or these calls fail.
        TG_SoundManager.instance.PlayMusic();
        TG_FacebookController.instance.FBInit ();
    }

    void OnLevelWasLoaded(){
		Application.targetFrameRate = 60;
	}

    void Start(){
        // Seeds prevPlayerPos so that the first frame's comparison has a value before the first
        // LateUpdate.
        prevPlayerPos = player.transform.position;

		CalculateHowFarShouldWeCreateTheGrounds();
		QualitySettings.antiAliasing = 0;

        InitMenuBars ();

        TG_ThemeManager.instance.RefreshCurrentTheme(player.GetComponent<TG_CharacterController> ().theme);

        // When dailyRewardTime is 0, news comes first if it has not been shown this session, and
        // the daily reward shows on a later Start. Otherwise the daily reward stays hidden and
        // only unseen news is shown.
        if (TG_DataFunction.instance.gameData.dailyRewardTime == 0) {
            if (!TG_Statistic.instance.isNewsShown) {
                dailyRewardScreen.gameObject.SetActive(false);
                newsScreen.gameObject.SetActive(true);
                newsScreen.ShowPanel();
                TG_Statistic.instance.isNewsShown = true;
            } else {
                dailyRewardScreen.gameObject.SetActive(true);
                dailyRewardScreen.Show(false);
                newsScreen.gameObject.SetActive(false);
            }
            
        } else {
            if (!TG_Statistic.instance.isNewsShown) {
                newsScreen.gameObject.SetActive(true);
                newsScreen.ShowPanel();
                TG_Statistic.instance.isNewsShown = true;
            }
            dailyRewardScreen.gameObject.SetActive(false);
        }
	}
		
	// Update is called once per frame
	void Update () {
        // Nothing below runs until TG_Statistic exists, because every step reads from it.
        if (TG_Statistic.instance == null)
        {
            return;
        }

        if (isParticleCrashOn)
        {
            particleCrashDelayCounter += Time.deltaTime;
            if (particleCrashDelayCounter >= particleCrashDelay)
            {
                isParticleCrashOn = false;
                particleCrashDelayCounter = 0;
            }
        }

		// Only one step per frame: a jump from distance 50 to 350 with a step of 100 raises
		// difficulty from 1 to 2 now, to 3 on the next frame and to 4 on the one after.
		if (TG_Statistic.instance.distanceCurrent > difficulty * increaseDifficultyEvery) {
			difficulty++;

            //gapnya
            groundGapRangeMin += diffGroundGapIncreaseBy;
			groundGapRangeMax += diffGroundGapIncreaseBy;
			if (groundGapRangeMax > diffGroundGapMax) {
				groundGapRangeMax = diffGroundGapMax;
			}
			if ((groundGapRangeMax - groundGapRangeMin) < diffGroundGapRangeMax) {
				groundGapRangeMin = groundGapRangeMax - diffGroundGapRangeMax;
				if (groundGapRangeMin < 0) {
			        groundGapRangeMin = 0;
				}
			}

            //ketinggiannya
            groundHeightDiffMin += diffHeightDiffIncreaseBy;
			groundHeightDiffMax += diffHeightDiffIncreaseBy;
			if (groundHeightDiffMax > diffHeightDiffMax) {
				groundHeightDiffMax = diffHeightDiffMax;
			}
			if ((groundHeightDiffMax - groundHeightDiffMin) < diffHeightDiffRangeMax) {
				groundHeightDiffMin = groundHeightDiffMax - diffHeightDiffRangeMax;
				if (groundHeightDiffMin < 0) {
					groundHeightDiffMin = 0;
				}
			}

            //jarak ground pertama
            groundDistanceMax -= diffGroundDistDecreaseBy;
            groundDistanceMin -= diffGroundDistDecreaseBy;
            if (groundDistanceMin < diffGroundDistMin) {
                groundDistanceMin = diffGroundDistMin;
            }
            if ((groundDistanceMax - groundDistanceMin) < diffGroundDistRangeMax) {
                groundDistanceMax = groundDistanceMin + diffGroundDistRangeMax;
            }

            //frekuensi in building
            insideBuildingAppearsEveryMax -= diffInsideBuildingAppearsDecreaseBy;
            insideBuildingAppearsEveryMin -= diffInsideBuildingAppearsDecreaseBy;
            if (insideBuildingAppearsEveryMin < diffInsideBuildingAppearsMin) {
                insideBuildingAppearsEveryMin = diffInsideBuildingAppearsMin;
            }
            if ((insideBuildingAppearsEveryMax - insideBuildingAppearsEveryMin) < diffInsideBuildingAppearsRangeMax) {
                insideBuildingAppearsEveryMax = insideBuildingAppearsEveryMin + diffInsideBuildingAppearsRangeMax;
            }

            //spawn sky
            delayEnemySkySpawn -= delayEnemySkySpawnDecreaseBy;
            if (delayEnemySkySpawn < delayEnemySkySpawnMin)
            {
                delayEnemySkySpawn = delayEnemySkySpawnMin;
            }
            delayEnemySkyBeforeShoot -= delayEnemySkyBeforeShootDecreaseBy;
            if (delayEnemySkyBeforeShoot <= delayEnemySkyBeforeShootMin)
            {
                delayEnemySkyBeforeShoot = delayEnemySkyBeforeShootMin;
            }
            //spawn barrel
            totalSpawnEnemyBarrel += totalSpawnEnemyBarrelIncreaseBy;
            if (totalSpawnEnemyBarrel > totalSpawnEnemyBarrelMax)
            {
                totalSpawnEnemyBarrel = totalSpawnEnemyBarrelMax;
            }
            enemyBarrelDistToPlayerBeforeShooting += enemyBarrelDistToPlayerBeforeShootingIncreaseBy;
            if (enemyBarrelDistToPlayerBeforeShooting > enemyBarrelDistToPlayerBeforeShootingMax)
            {
                enemyBarrelDistToPlayerBeforeShooting = enemyBarrelDistToPlayerBeforeShootingMax;
            }
            //spawn missile
            delayMissileSpawn -= delayMissileSpawnDecreaseBy;
            if (delayMissileSpawn < delayMissileSpawnMin)
            {
                delayMissileSpawn = delayMissileSpawnMin;
            }

            //durasi arrow berdiri
            delayMissileShow -= delayMissileShowDecreaseBy;
            if (delayMissileShow < delayMissileShowMin)
            {
                delayMissileShow = delayMissileShowMin;
            }
        }

        // Placement runs before the passed check, so a papan is positioned before it can count as
        // passed.
        UpdateCreatePapan ();
        UpdateLewatinPapan ();
	}

    void LateUpdate(){
		// LateUpdate runs after every Update, so the position stored here is the one after this
		// frame's movement.
		if (player != null) {
			prevPlayerPos = player.transform.position;
		}
	}

	public void GetRandomText(){
        // With an empty list, textCurrent and textIndex stay as they were.
        int countTextTotal = textsCollect.Count;
		if (countTextTotal > 0) {
			int index = Random.Range (0, countTextTotal);
			textCurrent = textsCollect [index];
			textIndex = 0;
		}
	}

	public void Init(){
		canAddDistance = true;
		TG_Statistic.instance.enemyKilledCurrent = 0;
        TG_Statistic.instance.enemyKilledCountToGetNewHero = 0;

        TG_CameraFollowTarget.instance.posForegroundZ = ForegroundParent.transform.position.z;
        TG_CameraFollowTarget.instance.posForegroundY = ForegroundParent.transform.position.y;

        // The world bounds and ground start height are computed here, so the papan placement in
        // Update depends on Init having run.
        CalculateWidthHeight();
        CalculateGroundInitY();

        // Coin width comes from the rendered bounds of the prefab's sprite, in world units.
        coinSize = coinPrefab.GetComponent<SpriteRenderer>().bounds.size.x;
        SetTutorial();
        // Both the screen tracking and the TG_Appflyer event are sent only when the analytics
        // manager exists.
        if (TG_GoogleAnalyticManager.instance != null)
        {
            TG_GoogleAnalyticManager.instance.TrackScreen("In-Game Screen");

            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("Screen", "In-Game");
            TG_Appflyer.instance.TrackRichEvent("Game Screen", eventValues);
        }

        TG_MissileManager.instance.startMissileCountDown = false;

        letterScreen.gameObject.SetActive(true);

        screenCaptured = false;
        sharedPicture = true;

        GetRandomText();

        // A new list replaces any earlier papans; the old entries are dropped from the list, not
        // destroyed.
        papans = new List<TG_Papan>();

        if (TG_FacebookController.instance != null && TG_FacebookController.instance.hasLoginFB)
        {
            Debug.Log("login fb from static");
            TG_FacebookController.instance.LoginFB();
        }

        // When offline, it connects with no queued command; when already connected, it asks for an
        // update check straight away.
        if (!TG_MobileManager.instance.connected)
        {
            TG_MobileManager.instance.nextCommand = string.Empty;
            TG_MobileManager.instance.Connect(false);
        } else
        {
            CheckUpdate();
        }
    }

    void CheckUpdate()
    {
        Debug.Log("check update 1");
        TG_MobileManager.instance.CheckUpdate();
    }

    public GameObject CreatePapan()
    {
        // The new papan takes its x from the prefab and is fixed at y 0 and z 0.9. It is not added
        // to papans here.
        GameObject papanInstant = Instantiate(prefabPapanFoto);
        Vector3 posPapan = papanInstant.transform.position;
        posPapan.y = 0f;
        posPapan.z = 0.9f;
        papanInstant.transform.position = posPapan;

        return papanInstant;
    }

    /// <summary>
    /// A papan is placed once its realDistance is less than two world widths ahead. Its x is the
    /// leader's x plus the distance still to go: player x 12, realDistance 500, current 450 and
    /// width 30 give 50, which is under 60, so x is 62. Its y sits 2 above the ground below it, or
    /// 5 if there is no ground. placedPos stops it being placed again.
    /// </summary>
    public void UpdateCreatePapan()
    {
        if (TG_PlayerManager.instance.mainCharControl != null && gameStarted)
        {
            if (papanSendiri != null && !papanSendiri.placedPos && papanSendiri.realDistance > 0 && papanSendiri.realDistance - TG_Statistic.instance.distanceCurrent < worldWidthAccordingToPlayer * 2)
            {
                float posDiff = TG_PlayerManager.instance.mainCharControl.transform.position.x + (papanSendiri.realDistance - TG_Statistic.instance.distanceCurrent);
                Vector3 pos = papanSendiri.transform.position;
                pos.x = posDiff;
                if (IsDownAGround(pos))
                {
                    pos.y = GetHitPos(pos).y + 2;
                }
                else
                {
                    pos.y = 5;
                }
                papanSendiri.gameObject.SetActive(true);
                papanSendiri.transform.position = pos;
                papanSendiri.placedPos = true;
            }

            if (papans.Count > 0)
            {
                int count = papans.Count;
                // Each entry that is not yet placed is tested on its own. A realDistance of 0 or
                // less keeps a papan out of both placement and the passed check.
                for (int i = count - 1; i >= 0; i--)
                {
                    if (papans[i] != null && !papans[i].placedPos && papans[i].realDistance > 0)
                    {
                        if (papans[i].realDistance - TG_Statistic.instance.distanceCurrent < worldWidthAccordingToPlayer * 2)
                        {
                            float posDiff = TG_PlayerManager.instance.mainCharControl.transform.position.x + (papans[i].realDistance - TG_Statistic.instance.distanceCurrent);
                            Vector3 pos = papans[i].transform.position;
                            pos.x = posDiff;
                            if (IsDownAGround(pos))
                            {
                                pos.y = GetHitPos(pos).y + 2;
                            } else
                            {
                                pos.y = 5;
                            }
                            papans[i].gameObject.SetActive(true);
                            papans[i].transform.position = pos;
                            papans[i].placedPos = true;
                            Debug.Log("papan");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Once the run's distance goes past a papan's realDistance, the shared textPassed shows a
    /// fade-in message, and passed stops it showing again. papanSendiri uses the second localized
    /// text alone, and the others append their playerName.
    /// </summary>
    public void UpdateLewatinPapan()
    {
        if (TG_PlayerManager.instance.mainCharControl != null && gameStarted)
        {
            if (papanSendiri != null && !papanSendiri.passed && papanSendiri.realDistance > 0)
            {
                if (TG_Statistic.instance.distanceCurrent > papanSendiri.realDistance)
                {
                    textPassed.gameObject.SetActive(true);
                    textPassed.text = textPassedLocalize2.text;
                    textPassed.font = textPassedLocalize2.font;
                    textPassed.gameObject.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
                    papanSendiri.passed = true;
                }
            }

            if (papans.Count > 0)
            {
                int count = papans.Count;
                // If several papans are passed in the same frame, all of them share textPassed;
                // because the loop runs backward, the lowest index writes last and its text is the
                // one that shows.
                for (int i = count - 1; i >= 0; i--)
                {
                    if (papans[i] != null && !papans[i].passed && papans[i].realDistance > 0)
                    {
                        if (TG_Statistic.instance.distanceCurrent > papans[i].realDistance)
                        {
                            textPassed.gameObject.SetActive(true);
                            textPassed.text = textPassedLocalize.text + " " + papans[i].playerName.text;
                            textPassed.font = textPassedLocalize.font;
                            textPassed.gameObject.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
                            papans[i].passed = true;
                        }
                    }
                }
            }
        }
    }

    bool IsDownAGround(Vector3 pos)
    {
        Vector3 newPos = pos;
        newPos.y -= 200;

        RaycastHit hit;
		return Physics.Linecast(pos, newPos, out hit,instance.layerMaskGround);
    }

    /// <summary>
    /// Repeats the same downward cast to return the contact point; callers check IsDownAGround
    /// first, because a miss leaves hit at its default.
    /// </summary>
    Vector3 GetHitPos(Vector3 pos)
    {
        Vector3 newPos = pos;
        newPos.y -= 200;

        RaycastHit hit;
		Physics.Linecast(pos, newPos, out hit,instance.layerMaskGround);
		return hit.point;
    }

    /// <summary>
    /// Copies the game manager's tutorial flag and starts the tutorial at step 0, with all its
    /// panels hidden and continuing blocked.
    /// </summary>
    public void SetTutorial(){
		tutorialOn = TG_GameManager.instance.tutorialOn;
		tutorialStep = 0;
		if ( tutorialOn ){
			tutorialScreen.gameObject.SetActive(true);
			tutorialScreen.HideAll();
			tutorialAbleToContinue = false;
		}
	}

	void CalculateGroundInitY(){
		// The z here is the camera-to-player gap along z, so the result lies on the player's
		// plane.
		Vector3 pos = cam.ViewportToWorldPoint(new Vector3(0, groundInitYViewPort , player.transform.position.z - cam.transform.position.z));

		groundInitY = pos.y;
	}

    void CalculateWidthHeight(){
        Vector3 pos = cam.ViewportToWorldPoint(new Vector3(1, 1, player.transform.position.z - cam.transform.position.z));

        worldWidthAccordingToPlayer = pos.x;
        worldHeightAccordingToPlayer = pos.y;

        pos = cam.ViewportToWorldPoint(new Vector3(0, 0, player.transform.position.z - cam.transform.position.z));

        worldMinXAccordingToPlayer = pos.x;
        worldMinYAccordingToPlayer = pos.y;
    }

    void CalculateHowFarShouldWeCreateTheGrounds(){
		// A viewport x of 1.2 is 20% of a screen width past the right edge, which gives the world
		// x beyond which grounds are created.
		Vector3 pos = cam.ViewportToWorldPoint(new Vector3(1.2f, 1, player.transform.position.z - cam.transform.position.z));

		groundCreateMinDistanceFromPlayer = pos.x;
	}

    void InitMenuBars() {
        mainMenuBar.Init();
        mainMenuBar.Show();
    }

    public void GivePlayerPowerUp(){
		// The saved time scale is restored before the power-up is given, so the power-up starts
		// with time running.
		Time.timeScale = savedTimeBeforePowerUp;
		TG_PlayerManager.instance.GivePowerUp ();
	}

    public void ResumeTime(){
        Time.timeScale = savedTimeBeforePowerUp;
    }

    /// <summary>
    /// Stops the time for a pop-up (a power-up, a new hero, an extra life), saving the time scale
    /// that ResumeTime gives back. A second pop-up in the same pause keeps the first one's, so that
    /// closing both lets the run go on.
    /// </summary>
    public void PauseTime(){
        if (Time.timeScale > 0f){
            savedTimeBeforePowerUp = Time.timeScale;
        }
        Time.timeScale = 0f;
    }

    public void CreateNewHero(){
		// While planeOn is set, the new hero joins behind the leader; otherwise it joins in front.
		if (TG_PlayerManager.instance.mainCharControl.planeOn) {
			TG_PlayerManager.instance.CreateHeroBehindOfLeader();
		}else{
			TG_PlayerManager.instance.CreateHeroInFrontOfLeader();
		}
	}

	public void ResumeGame(){
		// Unlike ResumeTime, this always sets the time scale to 1 and ignores the saved value.
		Time.timeScale = 1f;
	}

    public GameObject PickRandomPunchParticleSystem() {
        int particlePunchTotal = particlePow.Count;
        // Random.Range with ints excludes its upper bound, so each entry of particlePow has an
        // equal chance.
        int randomPumchIndex = Random.Range(0, particlePunchTotal);
        return particlePow[randomPumchIndex];
    }

    public void PlayPunchParticleSystem(Vector3 pos){
		GameObject particleInstant = PickRandomPunchParticleSystem();
		string nameParticle = particleInstant.name;
		// The pool is looked up by the prefab's name, and a new instance is made only if the pool
		// returns none. The name is then reset because Instantiate adds "(Clone)", and the pool is
		// keyed by name.
		GameObject go = TG_ObjectPooler.instance.GetGameObject (nameParticle);
		if (go == null) {
			go = Instantiate (particleInstant, pos, Quaternion.identity) as GameObject;
		}
		go.name = nameParticle;
		go.transform.position = pos;
		go.transform.SetParent (ObjectParent.transform, true);

		go.GetComponent<ParticleSystem> ().Play (true);
		go.GetComponent<TG_DestroyAfterSecond>().StartSaving();
	}

	public void PlayPuffParticleSystem(Vector3 pos){
		string nameParticle = particlePuff.name;
		GameObject go = TG_ObjectPooler.instance.GetGameObject (nameParticle);
		if (go == null) {
			go = Instantiate (particlePuff);
		}
		go.transform.position = pos;
		go.name = nameParticle;
		go.transform.SetParent (ObjectParent.transform, true);
		go.GetComponent<ParticleSystem> ().Play (true);
		go.GetComponent<TG_DestroyAfterSecond>().StartSaving();
	}

    public void PlayCrashParticleSystem(Vector3 pos) {
        // While the cooldown flag is set, further crash effects in that window are skipped.
        if (!isParticleCrashOn)
        {
            string nameParticle = particleCrash.name;
            GameObject go = TG_ObjectPooler.instance.GetGameObject(nameParticle);
            if (go == null)
            {
                go = Instantiate(particleCrash);
            }
            go.name = nameParticle;
            go.transform.position = pos;
            go.transform.SetParent(ObjectParent.transform, true);
            go.GetComponent<ParticleSystem>().Play(true);
            go.GetComponent<TG_DestroyAfterSecond>().StartSaving();

            isParticleCrashOn = true;
        }
    }

    public void PlayBoomParticleSystem(Vector3 pos)
    {
        string nameParticle = particleBoom.name;
        GameObject go = TG_ObjectPooler.instance.GetGameObject(nameParticle);
        if (go == null)
        {
            go = Instantiate(particleBoom);
        }
        go.name = nameParticle;
        go.transform.position = pos;
        go.transform.SetParent(ObjectParent.transform, true);
        go.GetComponent<ParticleSystem>().Play(true);
        go.GetComponent<TG_DestroyAfterSecond>().StartSaving();
    }

    public void TakeScreenCaptureAfter(float second){
		if (TG_PlayerManager.instance.mainCharControl == null) {
			return;
		}
		// Invoke calls the method by its string name, so renaming CaptureScreenShot would silently
		// stop the delayed capture.
		Invoke ("CaptureScreenShot",second);
	}

	public void ScreenCapture(){
		if (TG_PlayerManager.instance.mainCharControl == null) {
			return;
		}
	}

	public void CaptureScreenShot(){
		if (TG_PlayerManager.instance == null || TG_PlayerManager.instance.mainCharControl == null) {
			return;
		}
 		// The capture covers the whole screen at its current pixel size.
 		StartCoroutine (TakeSnapShot (Screen.width, Screen.height));
	}

    public void StartLoadingScreenShot() {
		LoadSnapShot ();
	}

    public void LoadScreenShot() {
		bool desiredFileFound = false;
		// Looks for the saved image first in persistentDataPath and then at a relative path; if
		// neither exists, the current sprite is kept.
		string file=Application.persistentDataPath + "/capturedss.png";
		if (File.Exists(file)){
			desiredFileFound=true;
		}
		else{
			file="capturedss.png";
			if (File.Exists(file)){
				desiredFileFound=true;
			}
		}
		if(desiredFileFound == true){
			var bytes = System.IO.File.ReadAllBytes(file);
			// The 2x2 size is only a placeholder, because LoadImage resizes the texture to the
			// image. This sprite uses 1 pixel per unit, while LoadSnapShot uses 100.
			var texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
			texture.LoadImage(bytes);

			if (screenShotSprite != null) {
				Destroy (screenShotSprite);
			}
			screenShotSprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f),1f);
		}
	}

	IEnumerator TakeSnapShot(int width, int height) {
		// Waiting for the end of the frame means ReadPixels copies a fully rendered frame. The
		// pixels are not applied here; LoadSnapShot does that.
		yield return new WaitForEndOfFrame();
		// An earlier capture that did not become the snapshot is released before it is replaced.
		if (tex2d != null && tex2d != snapShot) {
			Destroy (tex2d);
		}
		tex2d = new Texture2D(width, height, TextureFormat.RGB24, false);
		yield return new WaitForEndOfFrame();
		tex2d.ReadPixels(new Rect(0, 0, width, height), 0, 0);
	}

	public void LoadSnapShot() {
		// Applies the pending pixels once and destroys any earlier snapshot. tex2d then also
		// becomes snapShot, so TakeSnapShot's check keeps it from being destroyed on the next
		// capture.
		if (tex2d != null && !loadSnapShotDone) {
			tex2d.Apply ();

			if (snapShot != null) {
				Destroy (snapShot);
				snapShot = null;
			}
			snapShot = tex2d;

			if (screenShotSprite != null) {
				Destroy (screenShotSprite);
			}
			screenShotSprite = Sprite.Create (tex2d, new Rect (0, 0, tex2d.width, tex2d.height), new Vector2 (0.5f, 0.5f), 100.0f);
			loadSnapShotDone = true;
		}
	}
}
