/*
 * Runs the HQ screen: it keeps the coin and gem counters current, opens building panels from their
 * nav buttons, closes them with the back button or Escape, and otherwise leaves for the in-game
 * scene. Panels are instantiated from their prefab on first use, parented to this canvas, and then
 * reused. Opening and closing run as coroutines behind a full-screen overlay fade. The back
 * button's listener is swapped between leaving the scene and closing the open panel, and
 * isPanelOpen and currentPanel record which of the two Escape should do.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_HqScreenCanvas : MonoBehaviour
{
	[System.Serializable]
	public class UiPanel
	{
		public string name;

		public GameObject prefab;

		[HideInInspector]
		public GameObject go;

		public Text titleText;

		public Button navButton;

		public string buildingInfo;

		public string localizeID;
	}

	[SerializeField]
	[Header("Building UI Reference")]
	private UiPanel[] uiPanel;

	[SerializeField]
	[Header("Panel Background Reference")]
	private GameObject backgroundParent;

	[SerializeField]
	private TG_UIAnimations backgroundAnimation;

	[SerializeField]
	[Header("Other UI reference")]
	private Text buildingInfoText;

	[SerializeField]
	private Text coinText;

	[SerializeField]
	private Text gemText;

	[SerializeField]
	private Button backButton;

	[SerializeField]
	private Image overlay;

	[SerializeField]
	private UiPanel currentPanel;

	[SerializeField]
	private bool isPanelOpen;

	[SerializeField]
	private Button iapButton;

	/// <summary>
	/// Last shown wallet values, so Update rewrites the texts only when the statistic changes.
	/// </summary>
	private int coin;

	private int gem;

	private Camera cam;

	private void Awake()
	{
		// Joins the loader scene's manager, which a scene file cannot link to it: ShowBank waited on it.
		TG_HqManager.instance.hqScreenCanvas = this;
		if (cam == null)
		{
			cam = Camera.main;
		}
		AssignNavButton();
		// Starts as the scene exit; DoShowPanel rebinds it to close a panel and DoClosePanel binds
		// it back.
		backButton.onClick.AddListener(ChangeScene);
		iapButton.onClick.AddListener(delegate
		{
			ShowPanel("Bank");
			TG_SoundManager.instance.PlayClickSound();
		});
		isPanelOpen = false;
	}

	private void Start()
	{
		backgroundParent.SetActive(false);
		overlay.gameObject.SetActive(false);
		// Clear start so the first DOFade to 1 runs from fully transparent.
		overlay.color = Color.clear;
		coin = TG_Statistic.instance.coinWallet;
		gem = TG_Statistic.instance.gem;
		coinText.text = string.Empty + coin;
		gemText.text = string.Empty + gem;
	}

	private void Update()
	{
		if (coin != TG_Statistic.instance.coinWallet)
		{
			coin = TG_Statistic.instance.coinWallet;
			coinText.text = string.Empty + coin;
		}
		if (gem != TG_Statistic.instance.gem)
		{
			gem = TG_Statistic.instance.gem;
			gemText.text = string.Empty + gem;
		}
		// Escape is ignored while the back button is disabled, which is the case during panel open
		// and close animations, and while an opening panel is not yet currentPanel (its first fade
		// included), so a transition cannot be started twice.
		if (Input.GetKeyUp(KeyCode.Escape) && backButton.interactable)
		{
			if (isPanelOpen)
			{
				if (currentPanel != null)
				{
					ClosePanel(currentPanel);
				}
			}
			else
			{
				ChangeScene();
			}
		}
		// Moving a transform to last sibling draws it over the others, so the back button stays on
		// top unless the overlay is showing.
		if (!overlay.gameObject.activeSelf)
		{
			backButton.GetComponent<RectTransform>().SetAsLastSibling();
		}
		else
		{
			overlay.GetComponent<RectTransform>().SetAsLastSibling();
		}
		CheckNavButtonStatus();
	}

	private void ChangeScene()
	{
		if (TG_Transition.instance != null)
		{
			TG_SoundManager.instance.PlayClickSound();
			TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
			TG_Transition.instance.FadeIn();
		}
	}

	private void AssignNavButton()
	{
		for (int i = 0; i < uiPanel.Length; i++)
		{
			// A per-iteration copy: a closure over i would see the loop's final value.
			int index = i;
			UiPanel panel = uiPanel[i];
			panel.navButton.onClick.RemoveAllListeners();
			panel.navButton.onClick.AddListener(delegate
			{
				ShowPanel(index);
			});
		}
	}

	/// <summary>
	/// Runs every frame, so a building finished while the screen is open enables its button.
	/// Building entry i drives uiPanel[i].
	/// </summary>
	private void CheckNavButtonStatus()
	{
		List<TG_HqBuildingData> hqBuildingsData = TG_HqManager.instance.buildingManager.hqBuildingsData;
		for (int i = 0; i < hqBuildingsData.Count; i++)
		{
			UiPanel panel = uiPanel[i];
			panel.navButton.interactable = hqBuildingsData[i].isBuilt;
		}
	}

	private void ShowPanel(int index)
	{
		TG_SoundManager.instance.PlayClickSound();
		isPanelOpen = true;
		// This entry loads SelectHeroScene instead of opening a panel.
		if (uiPanel[index].name == "Hall of Heroes")
		{
			TG_Transition.instance.sceneName = "SelectHeroScene";
			TG_Transition.instance.FadeIn();
		}
		else
		{
			// Instantiated once and kept inactive until DoShowPanel activates it behind the
			// overlay.
			if (!uiPanel[index].go)
			{
				GameObject panelObject = Object.Instantiate(uiPanel[index].prefab);
				panelObject.name = uiPanel[index].prefab.name;
				RectTransform panelRect = panelObject.GetComponent<RectTransform>();
				panelRect.SetParent(transform, false);
				uiPanel[index].go = panelObject;
				uiPanel[index].go.SetActive(false);
			}
			StartCoroutine(DoShowPanel(uiPanel[index]));
		}
	}

	/// <summary>
	/// Opens panels by name; the IAP button uses it for "Bank" and plays the click sound itself.
	/// </summary>
	public void ShowPanel(string name)
	{
		isPanelOpen = true;
		for (int i = 0; i < uiPanel.Length; i++)
		{
			if (name == "Hall of Heroes")
			{
				TG_Transition.instance.sceneName = "SelectHeroScene";
				TG_Transition.instance.FadeIn();
				break;
			}
			else if (uiPanel[i].name == name)
			{
				if (!uiPanel[i].go)
				{
					GameObject panelObject = Object.Instantiate(uiPanel[i].prefab);
					panelObject.name = uiPanel[i].prefab.name;
					RectTransform panelRect = panelObject.GetComponent<RectTransform>();
					panelRect.SetParent(transform, false);
					uiPanel[i].go = panelObject;
					uiPanel[i].go.SetActive(false);
				}
				StartCoroutine(DoShowPanel(uiPanel[i]));
			}
		}
	}

	private IEnumerator DoShowPanel(UiPanel panel)
	{
		buildingInfoText.text = panel.buildingInfo;
		buildingInfoText.GetComponent<I2.Loc.Localize>().SetTerm(panel.localizeID);
		overlay.gameObject.SetActive(true);
		// Everything up to the next fade happens while the overlay hides the screen.
		yield return overlay.DOFade(1f, TG_Transition.instance.fadeDuration).WaitForCompletion();
		cam.GetComponent<TG_CameraFollowCursor>().enabled = false;
		// The back button is dropped instantly and disabled until the panel has finished opening.
		backButton.GetComponent<RectTransform>().DOAnchorPosY(-100f, 0f);
		backButton.interactable = false;
		panel.titleText.gameObject.SetActive(true);
		backgroundParent.SetActive(true);
		backgroundAnimation.FadeIn();
		yield return new WaitForSeconds(0.25f);
		panel.go.SetActive(true);
		yield return overlay.DOFade(0f, TG_Transition.instance.fadeDuration).WaitForCompletion();
		overlay.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.25f);
		// Rebinds the back button to close this panel, after one frame with no listener.
		backButton.onClick.RemoveAllListeners();
		yield return null;
		backButton.onClick.AddListener(delegate
		{
			ClosePanel(panel);
		});
		backButton.interactable = true;
		backButton.GetComponent<RectTransform>().DOAnchorPosY(30f, 0.5f).SetEase(Ease.OutBounce);
		// Set last, so Escape only closes a panel that has fully opened.
		currentPanel = panel;
	}

	private void ClosePanel(UiPanel panel)
	{
		TG_SoundManager.instance.PlayClickSound();
		isPanelOpen = false;
		StartCoroutine(DoClosePanel(panel));
	}

	private IEnumerator DoClosePanel(UiPanel panel)
	{
		// Cleared before any wait, so Escape cannot close the same panel again while it fades.
		currentPanel = null;
		overlay.gameObject.SetActive(true);
		yield return overlay.DOFade(1f, TG_Transition.instance.fadeDuration).WaitForCompletion();
		backButton.interactable = false;
		panel.go.SetActive(false);
		yield return null;
		backgroundAnimation.FadeOutAnim(0f);
		// Gives the background fade-out time to play before its parent is deactivated.
		yield return new WaitForSeconds(0.75f);
		panel.titleText.gameObject.SetActive(false);
		backgroundParent.SetActive(false);
		yield return null;
		backButton.onClick.RemoveAllListeners();
		yield return null;
		backButton.onClick.AddListener(ChangeScene);
		backButton.interactable = true;
		// Camera following resumes once no panel is open.
		cam.GetComponent<TG_CameraFollowCursor>().enabled = true;
		yield return overlay.DOFade(0f, TG_Transition.instance.fadeDuration).WaitForCompletion();
		overlay.gameObject.SetActive(false);
	}
}
