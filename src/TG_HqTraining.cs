/*
 * Lists the trainable heroes: one row per unlocked TrainingData, built from panelPrefab, with
 * level pips, a countdown for the hero in training, and one button that starts training, pays to
 * finish it or plays with a maxed hero. Update redraws every unlocked row each frame from the
 * training manager and advances the countdown display of any hero flagged as upgrading.
 * someoneIsUpgrading mirrors the manager's state and keeps others from starting while one hero
 * trains; tempUpgradeTimer holds the last shown duration and signals the end of training. Rows are
 * matched to data by id, while hero sprites are matched by list index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_HqTraining : MonoBehaviour
{
	[Header("UI Setting")]
	public GameObject panelPrefab;

	public RectTransform contentHolder;

	public Sprite filSprite;

	public Sprite emptySprite;

	public Text notifText;

	[Header("UI Items Data")]
	public List<TG_HqTrainingItem> trainingUI;

	public List<Sprite> heroesSprite;

	/// <summary>
	/// Last currentTrainDuration written to the timer text; at zero or below the training counts as
	/// finished.
	/// </summary>
	private float tempUpgradeTimer;

	private bool someoneIsUpgrading;

	private void Awake()
	{
		// Read from the manager so the first SetUpgradeButton calls in Start already know whether
		// a training runs.
		someoneIsUpgrading = TG_HqManager.instance.trainingManger.IsSomeoneUpgrading();
		// Cleared so entries set in the inspector cannot shift the indices.
		heroesSprite.Clear();
		// Starts at costume 2, so heroesSprite[i] is costume i + 2; CreateContentPanels pairs it
		// with training entry i.
		for (int i = 2; i < TG_CostumeManager.instance.allCostumes.Count; i++)
		{
			Sprite sprite = TG_CostumeManager.instance.allCostumes[i].costumeSelectionPrefab.GetComponentInChildren<SpriteRenderer>().sprite;
			heroesSprite.Add(sprite);
		}
	}

	private void Start()
	{
		// Run in Start, after Awake has filled heroesSprite; rows are appended to trainingUI here
		// and nowhere else.
		CreateContentPanels();
	}

	private void OnEnable()
	{
		// Read again: a training may have started or ended while the panel was closed.
		someoneIsUpgrading = TG_HqManager.instance.trainingManger.IsSomeoneUpgrading();
		if (someoneIsUpgrading)
		{
			List<TrainingData> trainingDatas = TG_HqManager.instance.trainingManger.trainingDatas;
			for (int i = 0; i < trainingDatas.Count; i++)
			{
				// The training hero's button stays enabled for instant pay.
				if (trainingDatas[i].isUpgrading)
				{
					SetNotifText(trainingDatas[i], true);
					for (int j = 0; j < trainingUI.Count; j++)
					{
						if (trainingUI[j].id == trainingDatas[i].id)
						{
							trainingUI[j].UpgradeButton.interactable = true;
							break;
						}
					}
					continue;
				}
				TrainingData data = trainingDatas[i];
				for (int k = 0; k < trainingUI.Count; k++)
				{
					if (!(trainingUI[k].id == data.id))
					{
						continue;
					}
					// Maxed heroes keep their button for playing; every other row is disabled
					// while someone trains. SetUpgradeButton does not touch interactable in these
					// two roles, so these choices outlast Update's redraws.
					if (data.currentLevel == data.maxLevel)
					{
						trainingUI[k].UpgradeButton.interactable = true;
						continue;
					}
					trainingUI[k].UpgradeButton.interactable = false;
				}
			}
		}
		else
		{
			// An empty TrainingData only serves to build the hidden notice text.
			SetNotifText(new TrainingData(), false);
			for (int l = 0; l < trainingUI.Count; l++)
			{
				trainingUI[l].UpgradeButton.interactable = true;
			}
		}
	}

	private void Update()
	{
		List<TrainingData> trainingDatas = TG_HqManager.instance.trainingManger.trainingDatas;
		for (int i = 0; i < trainingDatas.Count; i++)
		{
			// Locked entries have no row, so they are skipped for drawing.
			if (!trainingDatas[i].isLocked)
			{
				TG_HqTrainingItem itemUIById = GetItemUIById(trainingDatas[i].id);
				SetHeroLevel(itemUIById, trainingDatas[i].currentLevel);
				SetTimer(itemUIById, trainingDatas[i]);
				// Redrawn every frame so a changed wallet or a finished training updates the
				// button's role.
				SetUpgradeButton(itemUIById, trainingDatas[i]);
			}
			if (trainingDatas[i].isUpgrading)
			{
				UpdateTimer(trainingDatas[i].id);
			}
		}
	}

	private TG_HqTrainingItem GetItemUIById(string id)
	{
		for (int i = 0; i < trainingUI.Count; i++)
		{
			if (id == trainingUI[i].id)
			{
				return trainingUI[i];
			}
		}
		// An unknown id falls back to the first row; with no rows this throws.
		return trainingUI[0];
	}

	private void CreateContentPanels()
	{
		int count = TG_HqManager.instance.trainingManger.trainingDatas.Count;
		for (int i = 0; i < count; i++)
		{
			TrainingData trainingData = TG_HqManager.instance.trainingManger.trainingDatas[i];
			if (!trainingData.isLocked)
			{
				GameObject panelObject = Object.Instantiate(panelPrefab);
				RectTransform panelRect = panelObject.GetComponent<RectTransform>();
				panelRect.SetParent(contentHolder, false);
				TG_HqTrainingItem item = panelObject.GetComponent<TG_HqTrainingItem>();
				item.id = trainingData.id;
				item.nameText.text = trainingData.name;
				// Indexed by training position, not by row count, so a locked entry still uses up
				// its sprite.
				item.heroImage.sprite = heroesSprite[i];
				item.heroImage.SetNativeSize();
				SetHeroLevel(item, trainingData.currentLevel);
				SetTimer(item, trainingData);
				SetUpgradeButton(item, trainingData);
				trainingUI.Add(item);
			}
		}
	}

	private void SetHeroLevel(TG_HqTrainingItem uiData, int level)
	{
		// For level 3 on five images, images 0 to 2 are filled and 3 and 4 left empty.
		for (int i = 0; i < uiData.levelImage.Length; i++)
		{
			if (level == 0)
			{
				uiData.levelImage[i].sprite = emptySprite;
			}
			else if (i < level)
			{
				uiData.levelImage[i].sprite = filSprite;
			}
			else
			{
				uiData.levelImage[i].sprite = emptySprite;
			}
		}
	}

	private void SetTimer(TG_HqTrainingItem uiData, TrainingData data)
	{
		if (data.isUpgrading)
		{
			for (int i = 0; i < uiData.levelTimerText.Length; i++)
			{
				// Only the timer under the level being trained, index currentLevel, is shown;
				// levelTimerText needs more entries than currentLevel.
				if (i == data.currentLevel)
				{
					uiData.levelTimerText[i].gameObject.SetActive(true);
					uiData.levelTimerText[i].text = string.Empty + TimerFormat(data);
				}
				else
				{
					uiData.levelTimerText[i].gameObject.SetActive(false);
				}
			}
			return;
		}
		for (int j = 0; j < uiData.levelTimerText.Length; j++)
		{
			uiData.levelTimerText[j].gameObject.SetActive(false);
		}
	}

	private void UpdateTimer(string id)
	{
		// This class only reads currentTrainDuration; it never lowers it.
		TrainingData heroById = TG_HqManager.instance.trainingManger.GetHeroById(id);
		float currentTrainDuration = heroById.currentTrainDuration;
		// Text, notice and red background are refreshed only when the duration moved since the
		// last write.
		if (Mathf.Abs(tempUpgradeTimer) != Mathf.Abs(currentTrainDuration))
		{
			GetItemUIById(id).levelTimerText[heroById.currentLevel].text = string.Empty + TimerFormat(heroById);
			tempUpgradeTimer = heroById.currentTrainDuration;
			SetNotifText(heroById, true);
			GetItemUIById(id).bgImage.color = Color.red;
		}
		// One value is shared by all rows; once it is zero or below, the row turns white, the
		// notice hides and all buttons are enabled.
		if (tempUpgradeTimer <= 0f)
		{
			GetItemUIById(id).bgImage.color = Color.white;
			someoneIsUpgrading = false;
			SetNotifText(new TrainingData(), false);
			for (int i = 0; i < trainingUI.Count; i++)
			{
				trainingUI[i].UpgradeButton.interactable = true;
			}
		}
	}

	private void SetNotifText(TrainingData data, bool status)
	{
		notifText.gameObject.SetActive(status);
		// The text is rebuilt even when the notice is hidden.
		notifText.text = "IN TRAINING : " + data.name + " - TIME REMAINING : " + TimerFormat(data);
	}

	private string TimerFormat(TrainingData data)
	{
		// Rounded up, then split by integer division: 3725.2 s gives 3726, so 1 h, 2 min, 6 s and
		// "01h:02m"; 125 s gives "02:05".
		int totalSeconds = Mathf.CeilToInt(data.currentTrainDuration);
		int seconds = Mathf.CeilToInt(totalSeconds % 60);
		int minutes = Mathf.CeilToInt(totalSeconds % 3600 / 60);
		int hours = Mathf.CeilToInt(totalSeconds / 3600);
		string hoursText = string.Empty + hours;
		if (hours < 10)
		{
			hoursText = "0" + hours;
		}
		int shownMinutes = minutes;
		if (minutes < 59)
		{
			shownMinutes = minutes;
		}
		string minutesText = string.Empty + shownMinutes;
		if (shownMinutes < 10)
		{
			minutesText = "0" + shownMinutes;
		}
		string secondsText = string.Empty + seconds;
		if (seconds < 10)
		{
			secondsText = "0" + seconds;
		}
		// Seconds are dropped once a full hour remains.
		if (hours > 0)
		{
			return hoursText + "h:" + minutesText + "m";
		}
		return minutesText + ":" + secondsText;
	}

	/// <summary>
	/// The one button changes role: instant pay while training, start training when affordable
	/// (usable while nobody trains), play when at maxLevel. Each role rebinds the listener;
	/// unaffordable rows only disable it.
	/// </summary>
	private void SetUpgradeButton(TG_HqTrainingItem uiData, TrainingData data)
	{
		// Prices apply only below maxLevel; both price lists are read at currentLevel.
		if (data.currentLevel < data.maxLevel)
		{
			int gem = TG_Statistic.instance.gem;
			int coinWallet = TG_Statistic.instance.coinWallet;
			if (data.isUpgrading)
			{
				uiData.upgradePanel.SetActive(false);
				uiData.instantPayPanel.SetActive(true);
				uiData.maxText.gameObject.SetActive(false);
				// The instant price is indexed by currentLevel, like the training price.
				uiData.instantValueText.text = string.Empty + data.instanPrice[data.currentLevel];
				uiData.UpgradeButton.onClick.RemoveAllListeners();
				uiData.UpgradeButton.onClick.AddListener(delegate
				{
					_InstantUpgrade(data.id);
				});
			}
			else if (data.trainingPriceType == PriceType.GEM)
			{
				Debug.Log("training price is gem");
				if (data.trainingPrice[data.currentLevel] <= gem)
				{
					uiData.upgradePanel.SetActive(true);
					uiData.instantPayPanel.SetActive(false);
					uiData.maxText.gameObject.SetActive(false);
					uiData.upgradeValueText.text = string.Empty + data.trainingPrice[data.currentLevel];
					uiData.UpgradeButton.onClick.RemoveAllListeners();
					uiData.UpgradeButton.onClick.AddListener(delegate
					{
						_UpgradeHero(data.id);
					});
					// Affordable but still disabled while another hero trains.
					uiData.UpgradeButton.interactable = !someoneIsUpgrading;
				}
				else
				{
					uiData.upgradePanel.SetActive(true);
					uiData.instantPayPanel.SetActive(false);
					uiData.maxText.gameObject.SetActive(false);
					uiData.upgradeValueText.text = string.Empty + data.trainingPrice[data.currentLevel];
					uiData.UpgradeButton.interactable = false;
				}
			}
			else if (data.trainingPriceType == PriceType.COIN)
			{
				if (data.trainingPrice[data.currentLevel] <= coinWallet)
				{
					uiData.upgradePanel.SetActive(true);
					uiData.instantPayPanel.SetActive(false);
					uiData.maxText.gameObject.SetActive(false);
					uiData.upgradeValueText.text = string.Empty + data.trainingPrice[data.currentLevel];
					uiData.UpgradeButton.onClick.RemoveAllListeners();
					uiData.UpgradeButton.onClick.AddListener(delegate
					{
						_UpgradeHero(data.id);
					});
					uiData.UpgradeButton.interactable = !someoneIsUpgrading;
				}
				else
				{
					uiData.upgradePanel.SetActive(true);
					uiData.instantPayPanel.SetActive(false);
					uiData.maxText.gameObject.SetActive(false);
					uiData.upgradeValueText.text = string.Empty + data.trainingPrice[data.currentLevel];
					uiData.UpgradeButton.interactable = false;
				}
			}
			return;
		}
		// At maxLevel the button plays with this hero and keeps whatever interactable state it
		// had.
		uiData.upgradePanel.SetActive(false);
		uiData.instantPayPanel.SetActive(false);
		uiData.maxText.gameObject.SetActive(true);
		uiData.UpgradeButton.onClick.RemoveAllListeners();
		uiData.UpgradeButton.onClick.AddListener(delegate
		{
			_PlayWithHero(data.id);
		});
	}

	private void _UpgradeHero(string id)
	{
		// The flag is set only when the manager starts the training, so a refused upgrade marks
		// nobody as training in this view.
		TG_SoundManager.instance.PlayClickSound();
		if (TG_HqManager.instance.trainingManger.UpgradeHero(id))
		{
			someoneIsUpgrading = true;
			// Seeded with the full duration of the level being trained; a positive duration keeps
			// UpdateTimer from treating the training as finished at once.
			int currentLevel = TG_HqManager.instance.trainingManger.GetHeroById(id).currentLevel;
			SetTimer(GetItemUIById(id), TG_HqManager.instance.trainingManger.GetHeroById(id));
			tempUpgradeTimer = TG_HqManager.instance.trainingManger.GetHeroById(id).trainDuration[currentLevel];
			// Same rule as OnEnable: only the trainee and maxed heroes stay clickable.
			for (int i = 0; i < trainingUI.Count; i++)
			{
				TrainingData heroById = TG_HqManager.instance.trainingManger.GetHeroById(trainingUI[i].id);
				if (trainingUI[i].id == id)
				{
					trainingUI[i].UpgradeButton.interactable = true;
				}
				else if (heroById.currentLevel == heroById.maxLevel)
				{
					trainingUI[i].UpgradeButton.interactable = true;
				}
				else
				{
					trainingUI[i].UpgradeButton.interactable = false;
				}
			}
			// Rebinds the trainee's button to instant pay.
			SetUpgradeButton(GetItemUIById(id), TG_HqManager.instance.trainingManger.GetHeroById(id));
			SetNotifText(TG_HqManager.instance.trainingManger.GetHeroById(id), true);
		}
	}

	private void _InstantUpgrade(string id)
	{
		TG_SoundManager.instance.PlayCoinSound();
		// On success the view returns to the idle state: timers hidden, pips and button redrawn,
		// every button enabled and the countdown zeroed.
		if (TG_HqManager.instance.trainingManger.InstantUpgrade(id))
		{
			someoneIsUpgrading = false;
			TG_HqTrainingItem itemUIById = GetItemUIById(id);
			for (int i = 0; i < itemUIById.levelTimerText.Length; i++)
			{
				itemUIById.levelTimerText[i].gameObject.SetActive(false);
			}
			SetHeroLevel(itemUIById, TG_HqManager.instance.trainingManger.GetHeroById(id).currentLevel);
			SetUpgradeButton(itemUIById, TG_HqManager.instance.trainingManger.GetHeroById(id));
			GetItemUIById(id).bgImage.color = Color.white;
			for (int j = 0; j < trainingUI.Count; j++)
			{
				trainingUI[j].UpgradeButton.interactable = true;
			}
			tempUpgradeTimer = 0f;
			SetNotifText(new TrainingData(), false);
		}
	}

	private void _PlayWithHero(string id)
	{
		TG_SoundManager.instance.PlayClickSound();
		// Training ids double as costume ids here.
		TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.FindCostumeWithID(id);
		TG_Transition.instance.sceneName = "InGame";
		TG_Transition.instance.FadeIn();
		// The chosen hero is reported to both trackers with its name and id.
		TG_GoogleAnalyticManager.instance.TrackEvent("Hero Chosen", string.Empty + TG_CostumeManager.instance.selectedCostume.name, string.Empty + TG_CostumeManager.instance.selectedCostume.id, 1);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Category", "Hero Chosen");
		dictionary.Add("Name", string.Empty + TG_CostumeManager.instance.selectedCostume.name);
		dictionary.Add("ID", string.Empty + TG_CostumeManager.instance.selectedCostume.id);
		TG_Appflyer.instance.TrackRichEvent("Hero Chosen", dictionary);
	}
}
