/*
 * Registers a static instance, computes screen scale factors against a reference size, and pauses
 * play by showing the settings screen and setting Time.timeScale to 0. The pause happens when the
 * app goes to the background or when Home or Menu is pressed, unless certain overlay screens are
 * already open. It also re-arms revive on each scene load and forwards jump and attack to the
 * player's main character.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class TG_GameManager : MonoBehaviour
{
	public bool mainMenuPlayed;
	public static TG_GameManager instance;
    public string currency;
    public ScreenOrientation lastScreenOrientation;

	[HideInInspector]
    public float scale = 1f;
	[HideInInspector]
    public float scaleX = 1f;
	[HideInInspector]
    public float scaleY = 1f;

    [HideInInspector]
    public int scaleRounded = 1;
	[HideInInspector]
	public int scaleXRounded = 1;
	[HideInInspector]
	public int scaleYRounded = 1;

	/// <summary>
	/// Reference resolution that CalculateRatio divides the real screen size by to get the scale
	/// fields above.
	/// </summary>
	public int normalScreenWidth = 480;
	public int normalScreenHeight = 320;

    public bool tutorialOn = true;

    public string inGameScene = "InGame";

    [Header("Revive Setting")]
    public int timer;
    public int revivePrice = 0;
    public bool canRevive = false;
    

    private void Awake()
	{
		// The newest instance wins: an earlier one has its component destroyed and the static
		// reference moves to this object.
		if(instance != null)
		{
			Destroy(instance);
		}

		instance = this;

        //IMPORTANT
		CalculateRatio();
	}

    private void OnLevelWasLoaded()
    {
        // Runs after each scene load, so revive becomes available again in every newly loaded
        // level.
        canRevive = true;
    }

	private void OnApplicationPause(bool PauseStatus)
	{
		if (PauseStatus)
		{
			if (TG_StaticVars.instance != null && TG_StaticVars.instance.settingScreen != null)
			{
				// Leaving the app while any of these screens is open, or while a connection is in
				// progress, does not pause the game.
				if(TG_StaticVars.instance.resultScreen.gameObject.activeInHierarchy)
				{
					return;
				}
				if(TG_StaticVars.instance.challengesScreen.gameObject.activeInHierarchy)
				{
					return;
				}
				if(TG_StaticVars.instance.luckySpinScreen.gameObject.activeInHierarchy)
				{
					return;
				}
				if(TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
				{
					return;
				}
				if(TG_StaticVars.instance.leaderboardScreen.gameObject.activeInHierarchy)
				{
					return;
				}
				if(TG_StaticVars.instance.facebookPanel.activeInHierarchy)
				{
					return;
				}
				if(TG_StaticVars.instance.playGamesUI.playgamesPanel.activeInHierarchy)
				{
					return;
				}
				if (TG_StaticVars.instance.updateScreen.gameObject.activeInHierarchy)
				{
					return;
				}
				
				if(TG_StaticVars.instance.dailyRewardScreen.gameObject.activeInHierarchy)
				{
					return;
				}
				
				if(TG_StaticVars.instance.newsScreen.gameObject.activeInHierarchy)
				{
					return;
				}

                if(TG_MobileManager.instance.isConnecting)
                {
                    return;
                }


                TG_StaticVars.instance.settingScreen.ShowOnInGame();
                // Time.timeScale is set before it is copied, so savedTimeBeforePowerUp always
                // becomes 0 here.
                Time.timeScale = 0;
                TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
			}
		}
	}
	
	private void CalculateRatio()
	{
		// The uniform scale fits the reference rectangle inside the screen, using the width ratio
		// unless the resulting height overflows. Example at 1920x1080 against 480x320: 1920/480
		// gives 4, and 320*4 = 1280 exceeds 1080, so scale = 1080/320 = 3.375, scaleX = 4 and
		// scaleY = 3.375. The floored values are then 3, 4 and 3.
		float checkScale = (float)Screen.width / normalScreenWidth;
		float checkHeight = normalScreenHeight * checkScale;

		if(checkHeight > Screen.height)
		{
			checkScale = (float)Screen.height / normalScreenHeight;
		}

		scale = checkScale;
		scaleX = (float)Screen.width / normalScreenWidth;
		scaleY = (float)Screen.height / normalScreenHeight;

		scaleRounded = Mathf.FloorToInt(scale);
		scaleXRounded = Mathf.FloorToInt(scaleX);
		scaleYRounded = Mathf.FloorToInt(scaleY);
	}

    public void Jump()
    {
        TG_CharacterController controller = TG_PlayerManager.instance.mainCharControl;
        controller.JumpUI();
    }

    public void Attack()
    {
        TG_CharacterController controller = TG_PlayerManager.instance.mainCharControl;
        controller.Attack();
    }

	private void Update()
	{
        CheckInput();
	}

	private void CheckInput()
	{
		// Only the result and challenges screens block this key-driven pause, a shorter list than
		// the background pause checks.
		if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Menu))
        {
			if(TG_StaticVars.instance.resultScreen.gameObject.activeInHierarchy)
			{
				return;
			}
			if(TG_StaticVars.instance.challengesScreen.gameObject.activeInHierarchy)
			{
				return;
			}

            TG_StaticVars.instance.settingScreen.ShowOnInGame();
            Time.timeScale = 0;
			TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
        }
	}
}
