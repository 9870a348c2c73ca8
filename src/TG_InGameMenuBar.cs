using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar over the run: the power-up fuel slider, the panel that fades in as the main menu leaves,
/// and the revive offer after the last runner died. A rewarded ad watched to the end, or revivePrice
/// gems, bring a hero back at TG_StaticVars.lastPlayerPos; declining ends the run as a death without
/// revive does.
/// </summary>
public class TG_InGameMenuBar : MonoBehaviour
{
    public static TG_InGameMenuBar instance;

    public GameObject sliderFuelObject;
    public Slider sliderFuel;
    public GameObject imageParent;

    public GameObject reviveUI;
    public Button reviveAdsButton;
    public Button reviveGemButton;
    public Button reviveNoButton;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        reviveAdsButton.onClick.AddListener(ReviveByAds);
        reviveGemButton.onClick.AddListener(ReviveByGems);
        reviveNoButton.onClick.AddListener(NoRevive);
    }

    public void ShowReviveUI()
    {
        reviveAdsButton.interactable = TG_AdsManager.instance.IsRewardedAdsAvailable();
        reviveGemButton.interactable = TG_Statistic.instance.gem >= TG_GameManager.instance.revivePrice;
        reviveUI.SetActive(true);
    }

    void ReviveByAds()
    {
        TG_AdsManager.instance.ShowRewardedAds(Revive);
    }

    void ReviveByGems()
    {
        TG_Statistic.instance.gem -= TG_GameManager.instance.revivePrice;
        Revive();
    }

    void Revive()
    {
        reviveUI.SetActive(false);
        TG_PlayerManager.instance.CreateHeroInFrontOfPos(TG_StaticVars.instance.lastPlayerPos);
    }

    void NoRevive()
    {
        reviveUI.SetActive(false);
        TG_StaticVars.instance.luckySpinScreen.DelayedFadeIn(0.5f);
        TG_StaticVars.instance.luckySpinScreen.ResetFlag();
        TG_StaticVars.instance.canAddDistance = false;
    }
}
