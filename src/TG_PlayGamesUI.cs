/*
 * Runs a game-services menu panel. Awake wires four buttons: opening either shows the panel or
 * asks the shared mobile manager to connect, and closing hides it. Game time is frozen while the
 * panel is shown. DisplayUI sets the login, player-name and cloud labels from the manager's
 * connected flag, and it runs again after each achievement or leaderboard request.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_PlayGamesUI : MonoBehaviour
{
	public GameObject playgamesPanel;
	[SerializeField]
	private Button playServiceButton;
	[SerializeField]
	private Button achievementButton;
	[SerializeField]
	private Button leaderboardButton;
	[SerializeField]
	private Button closeButton;
	[SerializeField]
	private Text loggedInText;
	[SerializeField]
	private Text playerName;
	[SerializeField]
	private Text enabledCloudText;
	[SerializeField]
	private Text disabledCloudText;
	private void Awake()
	{
		gameObject.SetActive(true);
		playServiceButton.onClick.AddListener(_OpenPanel);
		achievementButton.onClick.AddListener(_Achievement);
		leaderboardButton.onClick.AddListener(_Leaderboard);
		closeButton.onClick.AddListener(_ClosePanel);
	}

	private void SetupPlayPanel(bool status)
	{
		if (status)
		{
			// A timescale of zero halts scaled time for the whole game until closing sets it back
			// to 1.
			Time.timeScale = 0f;
			playgamesPanel.SetActive(true);
			DisplayUI();
		}
		else
		{
			Time.timeScale = 1f;
			playgamesPanel.SetActive(false);
		}
	}

	private void DisplayUI()
	{
		if (TG_MobileManager.instance.connected)
		{
			achievementButton.gameObject.SetActive(true);
			leaderboardButton.gameObject.SetActive(true);
			achievementButton.interactable = true;
			leaderboardButton.interactable = true;
			loggedInText.gameObject.SetActive(true);
			playerName.gameObject.SetActive(true);
			enabledCloudText.gameObject.SetActive(true);
			disabledCloudText.gameObject.SetActive(false);
			// The name label changes only for a non-null name, so a null keeps the earlier text.
			if (TG_MobileManager.instance.playerName != null)
			{
				playerName.text = TG_MobileManager.instance.playerName;
			}
		}
		else
		{
			// Both buttons stay visible when disconnected, but their interactable flags are not
			// changed here.
			achievementButton.gameObject.SetActive(true);
			leaderboardButton.gameObject.SetActive(true);
			loggedInText.gameObject.SetActive(false);
			playerName.gameObject.SetActive(false);
			enabledCloudText.gameObject.SetActive(false);
			disabledCloudText.gameObject.SetActive(true);
		}
	}

	public void _ClosePanel()
	{
		TG_SoundManager.instance.PlayClickSound();
		SetupPlayPanel(false);
	}

	private void _OpenPanel()
	{
		TG_SoundManager.instance.PlayClickSound();
		if (TG_MobileManager.instance.connected)
		{
			SetupPlayPanel(true);
		}
		else
		{
			// When disconnected, the panel is not opened; only Connect(true) is called.
			TG_MobileManager.instance.Connect(true);
		}
	}

	private void _Achievement()
	{
		TG_SoundManager.instance.PlayClickSound();
		TG_MobileManager.instance.ShowAchievements();
		DisplayUI();
	}

	private void _Leaderboard()
	{
		TG_SoundManager.instance.PlayClickSound();
		TG_MobileManager.instance.ShowLeaderBoard(true);
		DisplayUI();
	}
}
