/*
 * Runs a horizontal hero-selection carousel. It creates one card per costume under this
 * RectTransform, keeps the scroll position inside limits, picks the card nearest the screen centre
 * each frame, scales that card up and snaps the content to it with DOTween tweens. Child order
 * must match TG_CostumeManager.allCostumes, because the same index is used for the card and for
 * its costume. Start builds the cards, then PutTheFirst runs half a second later to compute the
 * scroll limits and move to the saved hero; only when that move's tween completes does ready let
 * Update track the closest card. Buttons lead to purchase, restore, play and back, and
 * RefreshCostume re-syncs lock visuals and the unlocked list, then saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_ContentScroll : MonoBehaviour
{
    /// <summary>
    /// The content panel that scrolls. It is cached in Start, and every centring offset is added to
    /// its position.
    /// </summary>
    private RectTransform rectTransform;
    /// <summary>
    /// World-space point at the main camera's viewport centre, computed once in Start. Cards are
    /// centred by comparing their world x against this x.
    /// </summary>
    private Vector2 screenMid;
    /// <summary>
    /// Index of the centred hero, used both as a child index and as an index into allCostumes.
    /// </summary>
    private int chosenIndex;
    /// <summary>
    /// Last card that was scaled up; -1 means none yet, so the first selection has no card to
    /// shrink.
    /// </summary>
    private int prevIndex = -1;
    /// <summary>
    /// Card that has already had a snap tween started; -1 means no snap has run since the last
    /// drag.
    /// </summary>
    private int animIndex = -1;
    [HideInInspector]
    public float minX, maxX;
    /// <summary>
    /// Scales passed to DOScale: minScale for cards leaving focus, maxScale for the chosen card.
    /// </summary>
    public float minScale = 200;
    public float maxScale = 400;
    public ScrollRect scrollRect;
    /// <summary>
    /// Stays false until GoTo's opening tween completes, so nearest-card tracking and snapping stay
    /// off during that move.
    /// </summary>
    private bool ready = false;
    
    public Material unlockedMaterial, lockedMaterial;

    /// <summary>
    /// Set by CheckIsClicked. It is true after a touch begins and false after one ends or is
    /// cancelled; snapping waits while it is true.
    /// </summary>
    private bool isClicked;

    public Text heroNameText, heroDescText,pageNumberText;
    public Text unlockText, unlockPriceText, restoreText;
    public Button unlockButton,restoreButton,playButton;
    public GameObject playImage;
    public Text inTrainingText;
    public Button backButton;

    public GameObject loadingPanelGO;
    public GameObject loadingTextGo;
    public GameObject loadingNoLoginGo;
    public GameObject loadingImage;

    /// <summary>
    /// Cards created by PutAllCostumes, in allCostumes order, each named after its costume id.
    /// </summary>
    public List<GameObject> costumeContainer;

    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        screenMid = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));

        // Cards must exist as children before PutTheFirst and RefreshCostume index them with
        // GetChild.
        PutAllCostumes();

        // Delayed by half a second; until PutTheFirst has run, ready stays false, so Update only
        // clamps the position, reads touches and handles the back key.
        Invoke("PutTheFirst", 0.5f);

        unlockButton.onClick.AddListener(PurchaseCostume);
        playButton.onClick.AddListener(PlayChosenHero);
        restoreButton.onClick.AddListener(RestorePurchases);
        backButton.onClick.AddListener(BackToMenu);


        unlockButton.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
        loadingPanelGO.SetActive(false);

        // The store is connected before PutPriceInAllCostume asks for product info. Products it
        // cannot return keep their stored price.
        TG_InAppManager.instance.Connect();

        PutPriceInAllCostume();

        TG_GoogleAnalyticManager.instance.TrackScreen("Hero Selection Screen");
        var GAParam = new Dictionary<string, string>();
        GAParam.Add("Screen", "Hero Selection Screen");
        TG_Appflyer.instance.TrackRichEvent("Game Screen", GAParam);

        // chosenIndex is still 0 here, so the button state set now is for the first card until
        // PutTheFirst selects the saved hero.
        RefreshCostume();

    }
    
    private void Update()
    {
        // Updates the countdown each frame (the unlock-all entry keeps its own text); when it
        // reaches zero the play image returns, but button interactability is left to SetPlayButtonUI.
        bool isSomeoneUpgrading = TG_HqManager.instance.trainingManger.IsSomeoneUpgrading();
        if (isSomeoneUpgrading && TG_CostumeManager.instance.allCostumes[chosenIndex].id != "unlockAll")
        {
            float timer = TG_HqManager.instance.trainingManger.currentTrainingTime;
            if (timer > 0)
            {
                inTrainingText.text = "HERO IN TRAINING\n" + TimerFormat(timer);
            }
            else if (timer <= 0)
            {
                playImage.SetActive(true);
                inTrainingText.gameObject.SetActive(false);
            }
        }

        // CheckIsClicked runs before FindClosestAndZoomIt because the snap reads isClicked.
        // LimitPos clamps first so the closest card is found from the clamped position.
        CheckIsClicked();
        LimitPos();

        if (ready == true)
        {
            FindClosestAndZoomIt();
        }
        ListenToInput();
    }

    private void BackToMenu()
    {
        // An open loading panel acts as a modal: back closes it and shows the cards again instead
        // of leaving the scene.
        if (loadingPanelGO.activeSelf)
        {
            SetAllCostumeActive(true);
            loadingPanelGO.SetActive(false);
        }
        else
        {
            TG_SoundManager.instance.PlayClickSound();
            // Leaves by fading to whatever scene TG_Transition recorded as lastScene.
            TG_Transition.instance.sceneName = TG_Transition.instance.lastScene;
            TG_Transition.instance.FadeIn();
        }
    }

    private void ListenToInput()
    {
        // Escape and Z both act as back. The panel check here gives the same result as
        // BackToMenu's own check; the click sound only plays on the path that leaves the scene.
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
        {
            if (loadingPanelGO.activeSelf)
            {
                SetAllCostumeActive(true);
                loadingPanelGO.SetActive(false);
            }
            else
            {
                BackToMenu();
            }
        }
    }


    private void RestorePurchases()
    {
        TG_SoundManager.instance.PlayClickSound();
        StartCoroutine(DoRestorePurchase());
        
    }

    IEnumerator DoRestorePurchase()
    {
        // The restore request is sent first, then the coroutine waits half a second before reading
        // the connection flag.
        TG_InAppManager.instance.RestoreTransactions();
        yield return new WaitForSeconds(0.5f);

        // When connected, it shows the spinner and loading text and starts an online load.
        // Otherwise it shows the no-login message instead. In both cases the cards are hidden and
        // the panel opened one frame apart; back or Escape reverses this.
        if (TG_MobileManager.instance.connected)
        {
            SetAllCostumeActive(false);
            yield return null;
            loadingImage.SetActive(true);
            loadingTextGo.SetActive(true);
            loadingNoLoginGo.SetActive(false);
            yield return null;
            loadingPanelGO.SetActive(true);
            yield return null;
            TG_DataFunction.instance.LoadOnline();
        }
        else
        {
            SetAllCostumeActive(false);
            yield return null;
            loadingImage.SetActive(false);
            loadingTextGo.SetActive(false);
            loadingNoLoginGo.SetActive(true);
            yield return null;
            loadingPanelGO.SetActive(true);
        }
        yield return null;
    }

    GameObject GetCostumeSelectByName(string name)
    {
        // Linear search over card GameObject names, which PutAllCostumes sets to costume ids. The
        // first match wins; it returns null when nothing matches.
        for (int i = 0; i < costumeContainer.Count; i++)
        {
            if(name == costumeContainer[i].name)
            {
                return costumeContainer[i];
            }
        }
        return null;
    }

    public void SetAllCostumeActive(bool status)
    {
        foreach (var item in costumeContainer)
        {
            item.SetActive(status);
        }
        // Hidden cards have no active parts to refresh; they are refreshed when shown again.
        if (status)
        {
            // Goes through TG_HeroSelectionScreen's contentScroll reference rather than calling
            // this instance directly.
            TG_HeroSelectionScreen.instance.contentScroll.RefreshCostume();
        }
    }

    private void PlayChosenHero()
    {
        TG_SoundManager.instance.PlayClickSound();
        TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.allCostumes[chosenIndex];
        
        // The random-hero entry resolves to a real costume here. Random.Range with ints excludes
        // its upper bound, so three unlocked costumes give an index of 0, 1 or 2.
        if(TG_CostumeManager.instance.selectedCostume.randomHero == true)
        {
            var unlockedCostumes = TG_CostumeManager.instance.GetUnlockedCostumes();
            var randomIndex = Random.Range(0, unlockedCostumes.Count);
            TG_CostumeManager.instance.selectedCostume = unlockedCostumes[randomIndex];
            // This flag makes PutTheFirst reopen at index 0 the next time the screen loads.
            TG_Statistic.instance.randomHero = true;
        }
        else
        {
            TG_Statistic.instance.randomHero = false;
        }
        TG_Transition.instance.sceneName = "InGame";
        TG_Transition.instance.FadeIn();

        // Analytics record the resolved costume, so a random pick is logged under the hero
        // actually played.
        TG_GoogleAnalyticManager.instance.TrackEvent("Hero Chosen", "" + TG_CostumeManager.instance.selectedCostume.name, "" + TG_CostumeManager.instance.selectedCostume.id, 1);
        var GAParam = new Dictionary<string, string>();
        GAParam.Add("Category", "Hero Chosen");
        GAParam.Add("Name", "" + TG_CostumeManager.instance.selectedCostume.name);
        GAParam.Add("ID", "" + TG_CostumeManager.instance.selectedCostume.id);
        TG_Appflyer.instance.TrackRichEvent("Hero Chosen", GAParam);
    }

    private void PurchaseCostume()
    {
        TG_SoundManager.instance.PlayClickSound();
        TG_Costume costume = TG_CostumeManager.instance.allCostumes[chosenIndex];
        // A purchase is only requested for a costume still flagged as locked, using its inappID.
        if (costume != null && costume.isLocked == true)
        {
            TG_InAppManager.instance.PurchaseProduct(costume.inappID);
        }
    }

    public void RefreshCostume()
    {
        // Page counter as unlocked count over total, both taken from the costume manager.
        pageNumberText.text = TG_CostumeManager.instance.GetRealUnlockedCostume() + "/" + TG_CostumeManager.instance.GetRealAllCostume();

        int allCostumeCount = TG_CostumeManager.instance.allCostumes.Count;
        int costumeIndex = 0;
        
        // Child i is assumed to be the card for allCostumes[i]; a card list shorter than
        // allCostumes makes GetChild throw.
        for (costumeIndex = 0; costumeIndex < allCostumeCount; costumeIndex++)
        {
            TG_Costume costume = TG_CostumeManager.instance.allCostumes[costumeIndex];

            if (costume.isLocked == true)
            {
                Transform costumeTransform = transform.GetChild(costumeIndex);
                SpriteRenderer costumeSpriteRendeerer = costumeTransform.GetComponentInChildren<SpriteRenderer>();
                TG_HeroSelection costumeHero = costumeTransform.GetComponent<TG_HeroSelection>();
                Animator costumeAnimator = costumeTransform.GetComponentInChildren<Animator>();

                // The unlockAll card keeps its own material even while locked.
                if(costume.id != "unlockAll")
                {
                    costumeSpriteRendeerer.material = lockedMaterial;
                }
                costumeHero.baseLocked.SetActive(true);
                costumeHero.baseUnlocked.SetActive(false);

                // Each active card with a poseMode parameter gets poseMode true; only the chosen
                // unlocked card is later switched to false.
                if (costumeAnimator.isActiveAndEnabled && CheckAnimatorParameter(costumeAnimator, "poseMode"))
                {
                    costumeAnimator.SetBool("poseMode", true);
                }

                // If the centred card is locked, the play button is swapped for the unlock button.
                if(costumeIndex == chosenIndex)
                {
                    unlockButton.gameObject.SetActive(true);
                    playButton.gameObject.SetActive(false);
                }

                // Keeps unlockedCostumes in step with isLocked: locked costumes are removed here
                // and unlocked ones added below, each only when needed, so no duplicates build up.
                if (TG_CostumeManager.instance.unlockedCostumes.Contains(costume))
                {
                    TG_CostumeManager.instance.unlockedCostumes.Remove(costume);
                }
            }
            else
            {
                Transform costumeTransform = transform.GetChild(costumeIndex);
                SpriteRenderer costumeSpriteRendeerer = costumeTransform.GetComponentInChildren<SpriteRenderer>();
                TG_HeroSelection costumeHero = costumeTransform.GetComponent<TG_HeroSelection>();
                Animator costumeAnimator = costumeTransform.GetComponentInChildren<Animator>();

                costumeSpriteRendeerer.material = unlockedMaterial;
                costumeHero.baseLocked.SetActive(false);
                costumeHero.baseUnlocked.SetActive(true);

                if (costumeAnimator.isActiveAndEnabled && CheckAnimatorParameter(costumeAnimator, "poseMode"))
                {
                    costumeAnimator.SetBool("poseMode", true);
                }

                if (costumeIndex == chosenIndex)
                {
                    unlockButton.gameObject.SetActive(false);
                    playButton.gameObject.SetActive(true);

                    if (costumeAnimator.isActiveAndEnabled && CheckAnimatorParameter(costumeAnimator, "poseMode"))
                    {
                        costumeAnimator.SetBool("poseMode", false);
                    }

                    SetPlayButtonUI(costume);

                }
                if (!TG_CostumeManager.instance.unlockedCostumes.Contains(costume))
                {
                    TG_CostumeManager.instance.unlockedCostumes.Add(costume);
                }
            }
        }

        // After the loop, the hero text is refreshed, training data is re-initialised and the
        // state is saved so that list changes persist.
        PutChosenHero();
        TG_HqManager.instance.trainingManger.Init();
        TG_SaveLoad.Save();
    }

    private void PutChosenHero()
    {
        TG_Costume costume = TG_CostumeManager.instance.allCostumes[chosenIndex];
        heroNameText.text = costume.name;

        if (costume.isLocked == false)
        {
            // An unlocked hero's description comes from its localization term; a locked hero shows
            // "???" instead.
            heroDescText.GetComponent<I2.Loc.Localize>().SetTerm(costume.languageID, null);
        }
        else
        {
            heroDescText.text = "???";
        }

        // The price label is written for every costume, locked or not.
        unlockPriceText.text = costume.priceReal;
    }

    private void CheckIsClicked()
    {
        // Every touch is checked in order, so a later touch's phase overrides an earlier one in
        // the same frame. With no touches the flag keeps its last value, and mouse input is never
        // read.
        for (int i = 0; i < Input.touchCount; i++)
        {
            if(Input.GetTouch(i).phase == TouchPhase.Began)
            {
                isClicked = true;
            }
            else if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
            {
                isClicked = false;
            }
        }
    }

    private void PutAllCostumes()
    {
        costumeContainer = new List<GameObject>();
        List<TG_Costume> currentAllCostume = TG_CostumeManager.instance.allCostumes;
        int max = currentAllCostume.Count;

        for (int i = 0; i < max; i++)
        {
            TG_Costume costume = currentAllCostume[i];
            GameObject tempGo = Instantiate(costume.costumeSelectionPrefab);
            tempGo.name = costume.id;
            // Passing false to SetParent keeps the prefab's local layout under the content panel.
            tempGo.transform.SetParent(transform, false);

            costumeContainer.Add(tempGo);
        }
    }

    public void PutPriceInAllCostume()
    {
        List<TG_Costume> currentAllCostume = TG_CostumeManager.instance.allCostumes;
        int max = currentAllCostume.Count;

        for (int i = 0; i < max; i++)
        {
            TG_Costume costume = currentAllCostume[i];
            UM_InAppProduct product =  TG_InAppManager.instance.GetProductInfo(costume.inappID);
            // A product the store does not return leaves that costume's priceReal unchanged.
            if (product != null)
            {
                costume.priceReal = product.LocalizedPrice;
                // The visible price label is also updated when the priced costume is the one
                // currently centred.
                if(i == chosenIndex)
                {
                    unlockPriceText.text = costume.priceReal;
                }
            }    
        }
    }

    private void GetMinMaxPosX()
    {
        RectTransform rts;
        Vector3 endPos;
        float offset;

        // The offset that would bring the first card to screenMid, added to the content's current
        // x, is the content x that centres the first card. For example, with screenMid.x 0, the
        // card at -3 and the content at 5, the offset is 3 and minX is 8. This needs at least one
        // child.
        rts = transform.GetChild(0).GetComponent<RectTransform>();
        offset = screenMid.x - rts.position.x;
        endPos = rectTransform.position;
        endPos.x += offset;
        minX = endPos.x;

        // The same calculation on the last card gives the other limit.
        rts = transform.GetChild(transform.childCount - 1).GetComponent<RectTransform>();
        offset = screenMid.x - rts.position.x;
        endPos = rectTransform.position;
        endPos.x += offset;
        maxX = endPos.x;
    }

    private void LimitPos()
    {
        Vector3 pos = rectTransform.position;

        // Each limit is checked against the already clamped value. StopMovement clears the
        // ScrollRect's momentum so it stops pushing past the edge.
        if (pos.x < maxX)
        {
            pos.x = maxX;
            rectTransform.position = pos;
            scrollRect.StopMovement();
        }

        if (pos.x > minX)
        {
            pos.x = minX;
            rectTransform.position = pos;
            scrollRect.StopMovement();
        }
    }

    private void FindClosestAndZoomIt()
    {
        int childCount = transform.childCount;
        float minDist = Mathf.Infinity;
        int closest = 0;
        // Picks the card with the smallest horizontal distance to screenMid. A tie keeps the lower
        // index because the comparison is strict.
        for (int i = 0; i < childCount; i++)
        {
            RectTransform child = transform.GetChild(i).GetComponent<RectTransform>();
            float offset = screenMid.x - child.position.x;
            float dist = Mathf.Abs(offset);
            if (dist < minDist)
            {
                minDist = dist;
                closest = i;
            }
        }
        // Selection changes, scaling and the button swap only run on the frame the nearest card
        // changes.
        if (chosenIndex != closest)
        {
            chosenIndex = closest;
            // The previous card is shrunk and returned to poseMode true.
            if (prevIndex >= 0 && prevIndex != chosenIndex)
            {
                transform.GetChild(prevIndex).DOScale(minScale, 0.2f);
                Animator costumeAnimator = transform.GetChild(prevIndex).GetComponentInChildren<Animator>();
                if (CheckAnimatorParameter(costumeAnimator, "poseMode"))
                {
                    costumeAnimator.SetBool("poseMode",true);
                }
            }
            chosenIndex = closest;
            transform.GetChild(chosenIndex).DOScale(maxScale, 0.2f);
            prevIndex = closest;

            // A locked costume shows the unlock button; an unlocked one shows play, configured by
            // SetPlayButtonUI.
            TG_Costume costume = TG_CostumeManager.instance.allCostumes[chosenIndex];
            if (costume.isLocked == false)
            {
                Animator costumeAnimator = transform.GetChild(chosenIndex).GetComponentInChildren<Animator>();
                if(CheckAnimatorParameter(costumeAnimator,"poseMode"))
                {
                    costumeAnimator.SetBool("poseMode", false);
                }
                unlockButton.gameObject.SetActive(false);
                playButton.gameObject.SetActive(true);

                SetPlayButtonUI(costume);

            }
            else
            {
                unlockButton.gameObject.SetActive(true);
                playButton.gameObject.SetActive(false);
            }
            
            PutChosenHero();
        }

        // The snap only happens once horizontal speed is at most 50 and no finger is down.
        if(Mathf.Abs(scrollRect.velocity.x) <= 50 && isClicked == false)
        {
            scrollRect.StopMovement();

            RectTransform child = transform.GetChild(chosenIndex).GetComponent<RectTransform>();
            float offset = screenMid.x - child.position.x;
            Vector3 endPos = rectTransform.position;
            endPos.x += offset;
            // animIndex ensures the snap tween is started once per newly chosen hero or drag rather
            // than every frame while offset is still shrinking.
            if (offset != 0 && animIndex != chosenIndex)
            {
                rectTransform.DOMoveX(endPos.x, 0.2f);
                animIndex = chosenIndex;
            }
        }
        else
        {
            // While the content is moving fast or touched, running tweens are killed and completed
            // at once, and animIndex resets so the next settle snaps again.
            rectTransform.DOKill(true);
            animIndex = -1;
        }
    }

    private void GoTo(int index)
    {
        // The previous card shrinks, and in this method its poseMode is set to false.
        if (prevIndex >= 0 && prevIndex != chosenIndex)
        {
            transform.GetChild(prevIndex).DOScale(minScale, 0.2f);
            Animator costumeAnimator = transform.GetChild(prevIndex).GetComponentInChildren<Animator>();
            if (CheckAnimatorParameter(costumeAnimator, "poseMode"))
            {
                costumeAnimator.SetBool("poseMode",false);
            }
        }
        // Computes the content x that centres the target card, tweens there in 0.2 seconds, and
        // sets ready only when that tween completes.
        chosenIndex = index;
        RectTransform child = transform.GetChild(chosenIndex).GetComponent<RectTransform>();
        float offset = screenMid.x - child.position.x;
        Vector3 endPos = rectTransform.position;
        endPos.x += offset;
        rectTransform.DOMoveX(endPos.x, 0.2f).OnComplete(MakeReadyTrue);
        transform.GetChild(chosenIndex).DOScale(maxScale, 0.2f);
        Animator chosenAnimator = transform.GetChild(chosenIndex).GetComponentInChildren<Animator>();
        if(CheckAnimatorParameter(chosenAnimator, "poseMode"))
        {
            chosenAnimator.SetBool("poseMode",false);
        }
        // Recording prevIndex lets the next selection change shrink this card.
        prevIndex = index;

        TG_Costume costume = TG_CostumeManager.instance.allCostumes[chosenIndex];
        if (costume.isLocked == false)
        {
            unlockButton.gameObject.SetActive(false);
            playButton.gameObject.SetActive(true);

            SetPlayButtonUI(costume);

        }
        else
        {
            unlockButton.gameObject.SetActive(true);
            playButton.gameObject.SetActive(false);
        }
    }

    private void MakeReadyTrue()
    {
        ready = true;
    }

    private void PutTheFirst()
    {
        int childCount = transform.childCount;

        // Applies the same lock visuals as RefreshCostume and puts every card with a poseMode
        // parameter into poseMode true.
        for (int i = 0; i < childCount; i++)
        {
            Animator costumeAnimator = transform.GetChild(i).GetComponentInChildren<Animator>();
            if(CheckAnimatorParameter(costumeAnimator, "poseMode"))
            {
                costumeAnimator.SetBool("poseMode", true);
            }

            TG_Costume costume = TG_CostumeManager.instance.allCostumes[i];
            if(costume.isLocked == false)
            {
                transform.GetChild(i).GetComponentInChildren<SpriteRenderer>().material = unlockedMaterial;
                transform.GetChild(i).GetComponent<TG_HeroSelection>().baseLocked.SetActive(false);
                transform.GetChild(i).GetComponent<TG_HeroSelection>().baseUnlocked.SetActive(true);
            }
            else
            {
                if (costume.id != "unlockAll")
                {
                    transform.GetChild(i).GetComponentInChildren<SpriteRenderer>().material = lockedMaterial;
                }
                transform.GetChild(i).GetComponent<TG_HeroSelection>().baseLocked.SetActive(true);
                transform.GetChild(i).GetComponent<TG_HeroSelection>().baseUnlocked.SetActive(false);
            }
        }
        // The limits are computed here rather than in Start, half a second after the cards are
        // created.
        GetMinMaxPosX();

        // Restores the selection from the saved costume's id; when the last game used the random
        // option, it opens at index 0 instead.
        chosenIndex = TG_CostumeManager.instance.FindIndexCostumeWithID(TG_CostumeManager.instance.selectedCostume.id);

        if(TG_Statistic.instance.randomHero == true)
        {
            chosenIndex = 0;
        }

        PutChosenHero();
        // GoTo animates to the card and turns on ready when the move finishes.
        GoTo(chosenIndex);
    }

    private void SetPlayButtonUI(TG_Costume costume)
    {
        // The unlockAll entry cannot be played and shows a fixed message in the training text.
        if(costume.id == "unlockAll")
        {
            playButton.interactable = false;
            playImage.SetActive(false);
            inTrainingText.gameObject.SetActive(true);
            inTrainingText.text = "All Hero Unlocked";
        }
        else
        {
            // A hero with a training record that is upgrading gets a disabled play button and the
            // training text, which Update then fills with the countdown. No record, or a record
            // that is not upgrading, enables play.
            var costumeTraining = TG_HqManager.instance.trainingManger.GetHeroById(costume.id);
            if (costumeTraining != null)
            {
                if (costumeTraining.isUpgrading)
                {
                    playButton.interactable = false;
                    playImage.SetActive(false);
                    inTrainingText.gameObject.SetActive(true);
                }
                else
                {
                    playButton.interactable = true;
                    playImage.SetActive(true);
                    inTrainingText.gameObject.SetActive(false);
                }
            }
            else
            {
                playButton.interactable = true;
                playImage.SetActive(true);
                inTrainingText.gameObject.SetActive(false);
            }
        }
        
    }

    private string TimerFormat(float timer)
    {
        // Rounds up to whole seconds, then splits into parts. For example, 3725.2 becomes 3726,
        // which gives 1 h, 2 m, 6 s and the string "01h:02m". 95.5 becomes 96, which gives
        // "01:36".
        int intTimer = Mathf.CeilToInt(timer);
        int seconds, minutes, hours;
        seconds = Mathf.CeilToInt(intTimer % 60);
        minutes = Mathf.CeilToInt((intTimer % 3600) / 60);
        hours = Mathf.CeilToInt(intTimer / 3600);

        string hour, minute, second;

        hour = "" + hours;
        if (hours < 10)
        {
            hour = "0" + hours;
        }

        minute = "" + minutes;
        if (minutes < 10)
        {
            minute = "0" + minutes;
        }

        second = "" + seconds;
        if (seconds < 10)
        {
            second = "0" + seconds;
        }

        string timeStringFormat = "";
        // With an hour or more, seconds are dropped; under an hour it shows minutes and seconds.
        if (hours > 0)
        {
            timeStringFormat = hour + "h:" + minute + "m";
        }
        else
        {
            timeStringFormat = minute + ":" + second;
        }

        return timeStringFormat;
    }

    private bool CheckAnimatorParameter(Animator animator, string parameter)
    {
        // Linear scan of the controller's parameters. It guards the SetBool calls so cards whose
        // animator lacks poseMode are left alone.
        foreach (var item in animator.parameters)
        {
            if(item.name == parameter)
            {
                return true;
            }
        }
        return false;
    }
}
