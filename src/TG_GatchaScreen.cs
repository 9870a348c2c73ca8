/*
 * Runs the costume draw screen: a coin draw costs price and a gem draw costs priceSpecial. Either
 * draw spends the currency, hides the buttons and starts a chain of tweens: the checker background
 * flashes, then ShowWhite, DelayWhite and ScaleHero follow through OnComplete. Meanwhile
 * ReplaceHero picks the costume and builds its preview under hero at once. ScaleHero brings the
 * controls back, unlocks the costume or refunds one gem for a repeat, and saves. Update keeps the
 * currency labels and button states current every frame, and selectedCostume carries the last draw
 * to Restart.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections.Generic;

public class TG_GatchaScreen : MonoBehaviour {

	public RectTransform phoneBooth;
	public GameObject white;
	public Image checkerBG;
	public RectTransform hero;
	/// <summary>
	/// Whether the hero preview was showing after the last draw; Hide restores it when closing the
	/// info panel, and OnEnable resets it to false.
	/// </summary>
	public bool lastHeroActiveStat;
	public GameObject title;
	public GameObject desc;
	public Button play, back, more, moreSpecial;
	public Text coinText;
    public Text diamondText;
    public Text heroName, heroDesc;
    public Text priceText, priceSpecialText;
    public Text newText, heroText;
	public GameObject notifTextGo;

	/// <summary>
	/// Coin cost of a normal draw and gem cost of a special draw; Start also writes them to the
	/// price labels.
	/// </summary>
	public int price;
	public int priceSpecial;
	public TG_ChangeColorInstant diamondTextChanger, diamondIconChanger;
	Image whiteImage;
	public ParticleSystem particle;
	public Animator phoneBoothAnimator;
	/// <summary>
	/// Sorting order given to the drawn costume's character and unlocked base sprites.
	/// </summary>
	public int heroLayerOrder;

	public GameObject heroSelectionScreen;
	public Button infoButton;
	public GameObject infoPanel;
	public Button iapButton;

	// Use this for initialization
	void Start () {
		infoPanel.SetActive(false);
		coinText.text = "" + TG_Statistic.instance.coinWallet;
		diamondText.text = "" + TG_Statistic.instance.gem;
		whiteImage = white.GetComponent<Image>();
		priceText.text = "" + price;
		priceSpecialText.text = "" + priceSpecial;
		phoneBoothAnimator.enabled = false;
		more.onClick.AddListener(RunGatcha);
		moreSpecial.onClick.AddListener(RunSpecialGatcha);
		play.onClick.AddListener(Restart);
		back.onClick.AddListener(Hide);
		iapButton.onClick.AddListener(()=>{TG_HqManager.instance.ShowBank();});

		infoButton.onClick.AddListener(()=>{_SetInfoPanel(true);});
	}

	void OnEnable()
	{
		lastHeroActiveStat = false;
	}

	void ListenToInput()
	{
		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
		{
			Hide();

			// Only when Hide closed the screen, not just the info panel.
			if(heroSelectionScreen != null && !gameObject.activeSelf)
				heroSelectionScreen.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {
		coinText.text = "" + TG_Statistic.instance.coinWallet;
		diamondText.text = "" + TG_Statistic.instance.gem;
		
		// A coin draw needs coinWallet >= price; a gem draw needs gem >= priceSpecial and at least
		// one available costume. Example: priceSpecial 10 with 12 gems and 0 available costumes
		// leaves moreSpecial disabled.
		if(TG_Statistic.instance.coinWallet < price)
		{
			more.interactable = false;
		}
		else
		{
			more.interactable = true;
		}

        int totalAvaiable = TG_CostumeManager.instance.GetTotalAvaiableCostume();

		if(TG_Statistic.instance.gem < priceSpecial || totalAvaiable == 0)
		{
			moreSpecial.interactable = false;
		}
		else
		{
			moreSpecial.interactable = true;
		}

		// back is hidden from the start of a draw until ScaleHero, so the keys cannot close the
		// screen mid-animation.
		if(back.gameObject.activeInHierarchy)
			ListenToInput();


	}


	/// <summary>
	/// Hides the hero preview whether the panel opens or closes; Hide puts the preview back from
	/// lastHeroActiveStat.
	/// </summary>
	void _SetInfoPanel(bool show)
	{
		hero.gameObject.SetActive(false);
		infoPanel.SetActive(show);
	}
	
	/// <summary>
	/// If a costume has been drawn, makes it the selected costume and turns off random hero before
	/// fading to the in-game scene. selectedCostume is not cleared by Show, so the last draw still
	/// applies after reopening.
	/// </summary>
	void Restart()
	{
		TG_SoundManager.instance.PlayClickSound();

        if(selectedCostume != null)
        {
            TG_CostumeManager.instance.selectedCostume = selectedCostume;
            TG_Statistic.instance.randomHero = false;
        }
        
		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
		TG_Transition.instance.FadeIn();
	}

	/// <summary>
	/// Resets to the pre-draw layout: booth visible without animation, hero and result texts
	/// hidden, both draw buttons shown. The diamond highlight effects run only when a gem draw is
	/// affordable.
	/// </summary>
	public void Show()
	{
		diamondIconChanger.StopEffect();
		diamondTextChanger.StopEffect();
		this.gameObject.SetActive(true);
		newText.gameObject.SetActive(false);
		heroText.gameObject.SetActive(false);
		notifTextGo.SetActive(false);
		phoneBooth.gameObject.SetActive(true);
		phoneBoothAnimator.enabled = false;
		hero.gameObject.SetActive(false);
		play.gameObject.SetActive(false);
		more.gameObject.SetActive(true);
		moreSpecial.gameObject.SetActive(true);
		title.SetActive(false);
		desc.SetActive(false);

		if(TG_Statistic.instance.coinWallet < price)
		{
			more.interactable = false;
		}
		else
		{
			more.interactable = true;
		}

        int totalAvaiable = TG_CostumeManager.instance.GetTotalAvaiableCostume();

		if(TG_Statistic.instance.gem < priceSpecial || totalAvaiable == 0)
		{
			moreSpecial.interactable = false;
            diamondIconChanger.StopEffect();
            diamondTextChanger.StopEffect();
		}
		else
		{
			moreSpecial.interactable = true;
           
            diamondIconChanger.StartEffect();
            diamondTextChanger.StartEffect();
		}

        TG_GoogleAnalyticManager.instance.TrackScreen("Gatcha Screen");
        Dictionary<string, string> valueEvent = new Dictionary<string, string>();
        valueEvent.Add("Screen", "Gatcha Screen");
        TG_Appflyer.instance.TrackRichEvent("Game Screen", valueEvent);
	}

	/// <summary>
	/// Escape, Z and back first close an open info panel; only when none is open does the screen
	/// deactivate and clear its result texts.
	/// </summary>
	public void Hide()
	{
		TG_SoundManager.instance.PlayClickSound();
		if(infoPanel.activeInHierarchy)
		{
			_SetInfoPanel(false);
			hero.gameObject.SetActive(lastHeroActiveStat);

		}
		else
		{
			this.gameObject.SetActive(false);
			newText.gameObject.SetActive(false);
			heroText.gameObject.SetActive(false);
			notifTextGo.SetActive(false);
			title.SetActive(false);
			desc.SetActive(false);
		}		
	}

	/// <summary>
	/// Shared start of both draws. It hides every control so no second draw or exit can start,
	/// starts the booth animation and flashes the checker background yellow. Ten 0.15 s yoyo loops
	/// take 1.5 s before ShowWhite runs.
	/// </summary>
	void GatchaUIAdjuster()
	{
		newText.gameObject.SetActive(false);
		heroText.gameObject.SetActive(false);
		notifTextGo.SetActive(false);
		TG_SoundManager.instance.PlayClickSound();		
		phoneBoothAnimator.enabled = true;
		play.gameObject.SetActive(false);
		back.gameObject.SetActive(false);
		more.gameObject.SetActive(false);
		moreSpecial.gameObject.SetActive(false);
		infoButton.gameObject.SetActive(false);
		title.SetActive(false);
		desc.SetActive(false);
		white.SetActive(false);
		phoneBooth.gameObject.SetActive(true);
		hero.gameObject.SetActive(false);
		
		checkerBG.DOColor(new Color(1f, 1f, 0f), 0.15f).SetLoops(10, LoopType.Yoyo).OnComplete(ShowWhite);
	}

	/// <summary>
	/// Spends coins with no balance check of its own; the more button's interactable state, set in
	/// Update, Show and ScaleHero, keeps a short balance from drawing.
	/// </summary>
	public void RunGatcha()
	{
		TG_Statistic.instance.coinWallet -= price;
		GatchaUIAdjuster();
		ReplaceHero();
	}

	public void RunSpecialGatcha()
	{
		TG_Statistic.instance.gem -= priceSpecial;
		GatchaUIAdjuster();
		ReplaceHero(true);
	}

    TG_Costume selectedCostume;
    
	/// <summary>
	/// Removes the previous preview. Each child is detached before Destroy because destruction is
	/// deferred to the end of the frame; without detaching, childCount would not drop and the loop
	/// would not end.
	/// </summary>
	void ReplaceHero(bool isSpecial = false)
	{
		while(hero.childCount > 0)
		{
			Transform child = hero.GetChild(0);
			child.SetParent(null);
			Destroy(child.gameObject);
		}

		
		if(isSpecial)
			selectedCostume = TG_CostumeManager.instance.GetSpecialGatchaCostume();
		else
			selectedCostume = TG_CostumeManager.instance.GetRandomGatchaCostume();

        // The drawn costume leaves lockedCostume at once, while its isLocked flag keeps the old
        // state so ScaleHero can tell a new costume from a repeat.
        TG_CostumeManager.instance.lockedCostume.Remove(selectedCostume);
        
		GameObject go = Instantiate(selectedCostume.costumeSelectionPrefab);
		RectTransform rectTransform = go.GetComponent<RectTransform>();
		// Scale and position are set before parenting with worldPositionStays false, so they
		// become the preview's local values under hero.
		rectTransform.localScale = new Vector3(200, 200, 1);
		rectTransform.position = new Vector3(50f, 50f, 0f);
		go.transform.SetParent (hero, false);
		TG_HeroSelection heroSelection = go.GetComponent<TG_HeroSelection>();
		heroSelection.character.GetComponent<SpriteRenderer>().sortingOrder = heroLayerOrder;
        heroSelection.baseLocked.SetActive(false);
        heroSelection.baseUnlocked.SetActive(true);
		heroSelection.baseUnlocked.GetComponent<SpriteRenderer>().sortingOrder = heroLayerOrder;
        
        // Reports the draw, with costume id and name, to both tracking singletons.
        TG_GoogleAnalyticManager.instance.TrackEvent("Gatcha", selectedCostume.id, ""+selectedCostume.name, 1);

        Dictionary<string, string> valueEvent = new Dictionary<string, string>();
        valueEvent.Add("Category", "Gatcha");
        valueEvent.Add("Hero ID", selectedCostume.id);
        valueEvent.Add("Hero Name", selectedCostume.name);
        TG_Appflyer.instance.TrackRichEvent("Hero Gatcha", valueEvent);
	}

	/// <summary>
	/// Starts the white overlay fully transparent and fades it in over 0.2 s; DelayWhite follows.
	/// </summary>
	void ShowWhite()
	{
		Color c = whiteImage.color;
		c.a = 0f;
		whiteImage.color = c;
		white.SetActive(true);
		whiteImage.DOFade(1f, 0.2f).OnComplete(DelayWhite);
	}

	/// <summary>
	/// Fades the overlay out while hiding the booth and resetting the checker to white; ScaleHero
	/// runs when the fade ends.
	/// </summary>
	void DelayWhite()
	{
		whiteImage.DOFade(0f, 0.2f).OnComplete(ScaleHero);
		phoneBooth.gameObject.SetActive(false);
		checkerBG.color = new Color(1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// Pops the hero preview from 0.01 to scale 2 with particles and sound, then restores all
	/// controls and recomputes button states as Show does.
	/// </summary>
	void ScaleHero()
	{
		hero.localScale = new Vector3(0.01f, 0.01f, 1f);
		hero.gameObject.SetActive(true);
		hero.DOScale(2f, 0.5f).SetEase(Ease.OutBack);
		particle.Play();
		TG_SoundManager.instance.PlayCompletedLetterSound();
		whiteImage.DOFade(0f, 0.2f).OnComplete(HideWhite);
		title.SetActive(true);
		desc.SetActive(true);
		play.gameObject.SetActive(true);
		back.gameObject.SetActive(true);
		more.gameObject.SetActive(true);
		moreSpecial.gameObject.SetActive(true);
		infoButton.gameObject.SetActive(true);

		if(TG_Statistic.instance.coinWallet < price)
		{
			more.interactable = false;
		}
		else
		{
			more.interactable = true;
		}

        int totalAvaiable = TG_CostumeManager.instance.GetTotalAvaiableCostume();

		if(TG_Statistic.instance.gem < priceSpecial || totalAvaiable == 0)
		{
			moreSpecial.interactable = false;
            diamondIconChanger.StopEffect();
            diamondTextChanger.StopEffect();
		}
		else
		{
			moreSpecial.interactable = true;
            diamondIconChanger.StartEffect();
            diamondTextChanger.StartEffect();
		}

		phoneBoothAnimator.enabled = false;

        // A previously locked costume shows the popping new hero texts; a repeat shows the notice
        // and gives back one gem.
        if (selectedCostume)
        {
            if (selectedCostume.isLocked)
            {
                newText.gameObject.SetActive(true);
                heroText.gameObject.SetActive(true);
                newText.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
                heroText.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
                newText.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
                heroText.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
            }
            else
            {
                notifTextGo.SetActive(true);
				TG_Statistic.instance.gem += 1;
            }

            selectedCostume.isLocked = false;
            
			// unlockedCostumes is saved locally and online only when the costume is added for the
			// first time.
			if(!TG_CostumeManager.instance.unlockedCostumes.Contains(selectedCostume))
            {
					TG_CostumeManager.instance.unlockedCostumes.Add(selectedCostume);
				TG_SaveLoad.Save();
				TG_DataFunction.instance.SaveOnline();
            }
            heroName.text = selectedCostume.name;
            heroDesc.GetComponent<Localize>().SetTerm(selectedCostume.languageID);
        }

		// Captured after the preview was activated above, so it is true unless hero or one of its
		// parents is inactive.
		lastHeroActiveStat = hero.gameObject.activeInHierarchy;
	}

	void HideWhite()
	{
		white.SetActive(false);
	}
}
