/*
 * Builds a horizontally scrolling carousel with one card per hostage from TG_HostageManager and
 * keeps the card nearest the screen centre enlarged, animated and described. Start instantiates
 * the cards as children in list order, so child i stands for allHostages[i]. Half a second later
 * PutTheFirst styles each card by lock state, computes the scroll bounds and tweens to the last
 * unlocked hostage. Only when that tween completes does ready turn on; from then on Update clamps
 * the container each frame, picks the nearest card and snaps to it once the drag slows. Closing
 * either loads the InGame scene or fades the selection screen out, depending on differentScene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.SceneManagement;
using I2.Loc;

public class TG_ContentScrollHostage : MonoBehaviour {

    RectTransform rectTransform;
    Vector2 screenMid;
    [HideInInspector]
    public float minX, maxX;
    int chosenIndex;
    /// <summary>
    /// Card currently enlarged, -1 before any; it is shrunk back when another card becomes the
    /// closest.
    /// </summary>
    int prevIndex = -1;
    /// <summary>
    /// Card the snap tween was last started for; -1 means no snap has started since the last
    /// scroll.
    /// </summary>
    int animIndex = -1;
    /// <summary>
    /// Uniform local scales for an unselected and for the selected card, each tweened over 0.2 s.
    /// </summary>
    public float minScale = 200f;
    public float maxScale = 400f;

    public ScrollRect scrollRect;
    /// <summary>
    /// False until the opening GoTo tween completes; nearest-card tracking and snapping wait for
    /// it.
    /// </summary>
    bool ready = false;

    public Material unlockedMaterial;
    public Material lockedMaterial;

    bool isClicked;

    public Text heroNameText;
    public Text heroDescText;
    public Text pageNumberText;
    public Button backButton;

    public Text rescuedText;
    /// <summary>
    /// Gates rescuedText: set by PutTheFirst and EnableRescueText, cleared by Hide in the
    /// same-scene case.
    /// </summary>
    bool canShowRescueText;
    bool putTheFirstDone;

    /// <summary>
    /// True when the carousel has its own scene, so closing loads InGame instead of fading a panel.
    /// </summary>
    public bool differentScene;

    // Use this for initialization
    void Start () {
        rectTransform = this.GetComponent<RectTransform>();
        screenMid = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f));
        PutAllHostages();
        DOVirtual.DelayedCall(0.5f, PutTheFirst);

        backButton.onClick.AddListener(Hide);
    }
    
    // Update is called once per frame
    void Update () {
        // Touch state is read before the snap check in FindClosestAndZoomIt uses it.
        CheckIsClicked();
        LimitPos();

        if(ready)
        {
            FindClosestAndZoomIt();
        }

        ListenToInput();
    }

    /// <summary>
    /// Does nothing until PutTheFirst has run; after that it turns the rescue text on after 0.5 s
    /// and refreshes the labels.
    /// </summary>
    public void Show()
    {
        if(putTheFirstDone)
            DOVirtual.DelayedCall(0.5f, EnableRescueText);
    }

    void EnableRescueText()
    {
        canShowRescueText = true;
        PutChosenHero();
    }

    void Hide()
    {
        if(differentScene)
        {
            SceneManager.LoadScene("InGame");
        }
        else
        {
            canShowRescueText = false;
            rescuedText.gameObject.SetActive(false);
            TG_StaticVars.instance.hostageSelectionScreen.FadeOut();
        }
    }

    void ListenToInput()
    {
        if(differentScene)
        {
            if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
                Hide();    
        }
        else
        {
            // In the same-scene case the keys are ignored when TG_StaticVars is missing or while
            // the settings screen is open, so Escape there does not also close this screen.
            if(TG_StaticVars.instance == null)
                return;

            if(TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
                return;

            if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
                Hide();  
        }
    }

    /// <summary>
    /// Fills the name, description, rescue text and page counter for chosenIndex. Unlocked hostages
    /// get a localized description through the Localize term; locked ones show "???" and keep
    /// rescuedText hidden. The counter is 1-based: index 2 of 7 hostages reads "3/7".
    /// </summary>
    void PutChosenHero()
    {
        TG_Hostage hostage = TG_HostageManager.instance.allHostages[chosenIndex];
        heroNameText.text = hostage.name;
        if(!hostage.isLocked)
        {
        heroDescText.GetComponent<Localize>().SetTerm(hostage.languageID);
        if(canShowRescueText)
            rescuedText.gameObject.SetActive(true);
        }
        else
        {
        heroDescText.text = "???";
        rescuedText.gameObject.SetActive(false);
        }
        pageNumberText.text = "" + (chosenIndex+1) + "/" + TG_HostageManager.instance.allHostages.Count;
    }

    /// <summary>
    /// Only touches set isClicked: true while a touch is held, false once it ends or is cancelled;
    /// with several touches the last one in the array decides.
    /// </summary>
    void CheckIsClicked()
    {
        foreach(var touch in Input.touches)
        {
            if(touch.phase == TouchPhase.Began)
                isClicked = true;
            if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                isClicked = false;
        }
    }

    /// <summary>
    /// Instantiates one selection prefab per hostage in list order under this container, so child
    /// index matches hostage index. Each card's character and both base sprites get the sorting
    /// order from the hostage selection screen.
    /// </summary>
    void PutAllHostages()
    {
        List<TG_Hostage> hostages = TG_HostageManager.instance.allHostages;
        int count = hostages.Count;

        for (int i = 0; i < count; i++)
        {
            TG_Hostage hostage = hostages[i];
            GameObject go = Instantiate(hostage.hostageSelectionPrefab);
            go.transform.SetParent (this.transform, false);
            TG_HeroSelection heroSelection = go.GetComponent<TG_HeroSelection>();
            heroSelection.character.GetComponent<SpriteRenderer>().sortingOrder = TG_StaticVars.instance.hostageSelectionScreen.heroLayerOrder;
            heroSelection.baseLocked.GetComponent<SpriteRenderer>().sortingOrder = TG_StaticVars.instance.hostageSelectionScreen.heroLayerOrder;
            heroSelection.baseUnlocked.GetComponent<SpriteRenderer>().sortingOrder = TG_StaticVars.instance.hostageSelectionScreen.heroLayerOrder;
        }
    }

    /// <summary>
    /// Finds the container x at which the first card, then the last card, sits at screenMid.x by
    /// shifting the current x by that card's offset. Example: container at 0, first card at -2,
    /// last card at 8 and centre 0 give minX 2 and maxX -8. Needs at least one child.
    /// </summary>
    void GetMinMaxPosX()
    {
        RectTransform child = this.transform.GetChild(0).GetComponent<RectTransform>();
        float diffX = screenMid.x - child.position.x;
        Vector3 pos = rectTransform.position;
        pos.x += diffX;
        minX = pos.x;

        child = this.transform.GetChild(this.transform.childCount-1).GetComponent<RectTransform>();
        diffX = screenMid.x - child.position.x;
        pos = rectTransform.position;
        pos.x += diffX;
        maxX = pos.x;
    }

    /// <summary>
    /// Clamps the container x into [maxX, minX] and halts the ScrollRect's inertia when it reaches
    /// either end.
    /// </summary>
    void LimitPos()
    {
        Vector3 pos = rectTransform.position;

        if(pos.x < maxX)
        {
            pos.x = maxX;
            rectTransform.position = pos;
            scrollRect.StopMovement();
        }

        if(pos.x > minX)
        {
            pos.x = minX;
            rectTransform.position = pos;
            scrollRect.StopMovement();
        }
    }

    /// <summary>
    /// Measures each card's horizontal distance to screenMid.x and takes the nearest; on a tie the
    /// lower index wins because the test is strict.
    /// </summary>
    void FindClosestAndZoomIt()
    {
        int childCount = this.transform.childCount;
        float closestX = Mathf.Infinity;
        int closestIndex = 0;

        for(int i = 0; i < childCount; i++)
        {
            RectTransform child = this.transform.GetChild(i).GetComponent<RectTransform>();
            float diffX = screenMid.x - child.position.x;
            float xAbs = Mathf.Abs (diffX);

            if(xAbs < closestX)
            {   
                closestX = xAbs;
                closestIndex = i;
            }
        }

        // Only a change of nearest card swaps the enlarged card, toggles animators and refreshes
        // the labels.
        if (chosenIndex != closestIndex)
        {
            chosenIndex = closestIndex;

            if (prevIndex >= 0 && prevIndex != chosenIndex)
            {
                this.transform.GetChild (prevIndex).DOScale (minScale, 0.2f);
                this.transform.GetChild (prevIndex).GetComponentInChildren<Animator>().enabled = false;
            }

            chosenIndex = closestIndex;
            this.transform.GetChild (chosenIndex).DOScale (maxScale, 0.2f);

            TG_Hostage hostage = TG_HostageManager.instance.allHostages[chosenIndex];

            // Locked hostages stay unanimated even when centred.
            if(hostage.isLocked)
                this.transform.GetChild (chosenIndex).GetComponentInChildren<Animator>().enabled = false;
            else
                this.transform.GetChild (chosenIndex).GetComponentInChildren<Animator>().enabled = true;

            prevIndex = closestIndex;

            PutChosenHero();
        }

        // Once the drag has slowed to 50 units per second or less and no finger is down, scrolling
        // stops and the container is tweened so the chosen card lands on screenMid.x. Example:
        // centre 0, card at 1.5 and container at -3 give a target of -4.5.
        if (Mathf.Abs(scrollRect.velocity.x) <= 50f && !isClicked)
        {
            scrollRect.StopMovement ();
            RectTransform child = this.transform.GetChild (chosenIndex).GetComponent<RectTransform> ();
            float diffX = screenMid.x - child.position.x;
            Vector3 pos = rectTransform.position;
            pos.x += diffX;



            // animIndex makes sure the snap tween starts once per newly chosen card or drag instead
            // of restarting every frame.
            if(diffX != 0 && animIndex != chosenIndex)
            {
                rectTransform.DOMoveX (pos.x, 0.2f);
                animIndex = chosenIndex;
            }
        }
        else
        {
            // While scrolling, any snap tween is completed at once and animIndex is cleared, so
            // the next slowdown snaps again.
            rectTransform.DOKill (true);
            animIndex = -1;
        }
    }

    /// <summary>
    /// Centres the container on the given card, enlarges it and enables its animator if the hostage
    /// is unlocked. The move tween's completion sets ready, the only place it is set. The previous
    /// card is shrunk only if it differs from chosenIndex as it stood before this call.
    /// </summary>
    void GoTo(int index)
    {
        if (prevIndex >= 0 && prevIndex != chosenIndex)
        {
            this.transform.GetChild (prevIndex).DOScale (minScale, 0.2f);
        }

        chosenIndex = index;

        RectTransform child = this.transform.GetChild (chosenIndex).GetComponent<RectTransform> ();
        float diffX = screenMid.x - child.position.x;
        Vector3 pos = rectTransform.position;
        pos.x += diffX;

        rectTransform.DOMoveX (pos.x, 0.2f).OnComplete(MakeItReady);
        this.transform.GetChild (chosenIndex).DOScale (maxScale, 0.2f);


        TG_Hostage hostage = TG_HostageManager.instance.allHostages[index];

        if(hostage.isLocked)
            this.transform.GetChild (chosenIndex).GetComponentInChildren<Animator>().enabled = false;
        else
            this.transform.GetChild (chosenIndex).GetComponentInChildren<Animator>().enabled = true;

        prevIndex = index;
    }

    void MakeItReady()
    {
        ready = true;
    }

    /// <summary>
    /// Runs once, 0.5 s after Start. It disables every card's animator and gives each card its
    /// material and base object by lock state. It then computes the bounds from the card positions,
    /// shows the last unlocked hostage and tweens to it.
    /// </summary>
    void PutTheFirst()
    {
        int childCount = this.transform.childCount;
        for(int i = 0; i < childCount; i++)
        {
            Animator an = this.transform.GetChild(i).GetComponentInChildren<Animator>();
            an.enabled = false;
            TG_Hostage hostage = TG_HostageManager.instance.allHostages[i];

            if(!hostage.isLocked)
            {
                this.transform.GetChild(i).GetComponentInChildren<SpriteRenderer>().material = unlockedMaterial;
                this.transform.GetChild(i).GetComponent<TG_HeroSelection>().baseLocked.SetActive(false);
                this.transform.GetChild(i).GetComponent<TG_HeroSelection>().baseUnlocked.SetActive(true);
            }
            else
            {
                this.transform.GetChild(i).GetComponentInChildren<SpriteRenderer>().material = lockedMaterial;
                this.transform.GetChild(i).GetComponent<TG_HeroSelection>().baseLocked.SetActive(true);
                this.transform.GetChild(i).GetComponent<TG_HeroSelection>().baseUnlocked.SetActive(false);
            }
        }

        GetMinMaxPosX();

        // The starting card is the last unlocked hostage, located by its index in allHostages.
        TG_Hostage lastUnlockedHostage = TG_HostageManager.instance.FindLastUnlockedHostage();
        chosenIndex = TG_HostageManager.instance.FindIndexHostage(lastUnlockedHostage);
        canShowRescueText = true;
        PutChosenHero();

        GoTo(chosenIndex);
        putTheFirstDone = true;
    }
}
