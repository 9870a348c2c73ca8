/*
 * A post-ad reward screen that flashes white, then grants a coin bonus picked at random from a
 * list. Show and RunGift both lead into the same chain of tween callbacks: ShowWhite → DelayWhite
 * → ScaleBonus → HideWhite. RunGift first blinks the checker background yellow before joining the
 * chain. ScaleBonus credits the coins, saves, and reveals the next button. From then on Update
 * accepts the back key, which hides the screen. The coin label is refreshed from the wallet every
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class TG_AdScreen : MonoBehaviour
{
    /// <summary>
    /// Candidate bonus amounts; ScaleBonus picks one uniformly by index.
    /// </summary>
    public List<int> bonusCoins;
    public Text bonusCoinText;
    public GameObject white;
    public Image checkerBG;
    public RectTransform coinObject;
    public Button play;
    public Button next;
    public Text coinText;
    public Image whiteImage;

    public ParticleSystem particle;

    public int heroLayerOrder;

    void Start()
    {
        coinText.text = "" + TG_Statistic.instance.coinWallet;
        play.onClick.AddListener(Restart);
        next.onClick.AddListener(Hide);
    }

    void ListenToInput()
    {
        // The back key is ignored while the settings screen is open, so it cannot close this
        // screen underneath it.
        if (TG_StaticVars.instance == null) return;

        bool settingIsOn = TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy;
        if (settingIsOn) return;

        //back button
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
        {
            Hide();
        }
    }

    void Update()
    {
        coinText.text = "" + TG_Statistic.instance.coinWallet;

        // The next button is only activated at the end of ScaleBonus, so the back key cannot hide
        // the screen before the bonus is granted.
        if (next.gameObject.activeInHierarchy)
        {
            ListenToInput();
        }
    }

    void Restart()
    {
        TG_SoundManager.instance.PlayClickSound();

        TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
        TG_Transition.instance.FadeIn();
    }

	public void Show()
    {
        gameObject.SetActive(true);

        ShowWhite();
    }

    public void Hide()
    {
        TG_SoundManager.instance.PlayClickSound();

        gameObject.SetActive(false);
    }

    public void RunGift()
    {
        play.gameObject.SetActive(false);
        next.gameObject.SetActive(false);
        white.SetActive(false);

        coinObject.gameObject.SetActive(false);

        // Ten yoyo half-loops of 0.15 s give 1.5 s of blinking. An even count ends on the starting
        // colour, and then ShowWhite runs.
        checkerBG.DOColor(new Color(1, 1, 0), 0.15f).SetLoops(10, LoopType.Yoyo).OnComplete(ShowWhite);
    }

    void ShowWhite()
    {
        play.gameObject.SetActive(false);
        next.gameObject.SetActive(false);
        white.SetActive(true);

        // Alpha is forced to 0 so the 0.2 s fade always starts from transparent, even if an
        // earlier fade left it opaque.
        var tempCol = whiteImage.color;
        tempCol.a = 0.0f;
        whiteImage.color = tempCol;

        whiteImage.DOFade(1.0f, 0.2f).OnComplete(DelayWhite);
    }

    void DelayWhite()
    {
        whiteImage.DOFade(0.0f, 0.2f).OnComplete(ScaleBonus);

        // The checker background is set back to plain white, undoing any yellow left by RunGift.
        checkerBG.color = new Color(1, 1, 1, 1);
    }

    void ScaleBonus()
    {
        // The int overload of Random.Range excludes the upper bound, so 3 entries give index 0, 1
        // or 2.
        var bonusRand = Random.Range(0, bonusCoins.Count);
        int bonus = bonusCoins[bonusRand];

        bonusCoinText.text = "" + bonus;
        
        // The bonus is added to both the spendable wallet and the lifetime total, and both are
        // persisted by the Save call at the end.
        TG_Statistic.instance.coinWallet += bonus;
        TG_Statistic.instance.coinTotal += bonus;
        
        // The coin pops from near-zero to double size over 0.5 s with a bouncing ease.
        coinObject.localScale = new Vector3(0.01f, 0.01f, 1);
        coinObject.gameObject.SetActive(true);
        coinObject.DOScale(2.0f, 0.5f).SetEase(Ease.OutBounce);

        particle.Play();
        TG_SoundManager.instance.PlayCompletedLetterSound();

        // The white overlay is only deactivated once this fade completes.
        whiteImage.DOFade(0.0f, 0.2f).OnComplete(HideWhite);

        next.gameObject.SetActive(true);
        
        TG_GoogleAnalyticManager.instance.TrackEvent("Bonus Coin After Ad", "After Ad", "Earn Cash", bonus);

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("Category", "Bonus Coin After Ad");
        eventValues.Add("Action", "After Ad");
        eventValues.Add("Label", "Earn Cash");
        eventValues.Add("Bonus Coin", "" + bonus);
        TG_Appflyer.instance.TrackRichEvent("Bonus Coin After Ad", eventValues);

        TG_SaveLoad.Save();
    }

    void HideWhite()
    {
        white.SetActive(false);
    }
}
