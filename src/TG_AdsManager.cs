using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Interstitial ads after a number of deaths, and rewarded ads. A rewarded ad watched to the end
/// gives what the screen that asked for it offers: its own reward when it passes one, otherwise the
/// bonus coins screen. After a rewarded ad the next one waits rewardedDelay seconds of real time.
/// </summary>
public class TG_AdsManager : MonoBehaviour
{
	public static TG_AdsManager instance;

	public string interstitialPlacement = "video";
	public string rewardedPlacement = "rewardedVideo";

	// An interstitial shows once deadDelayCounter reaches deadDelay; the counter then starts again.
	public int deadDelay = 3;
	[HideInInspector]
	public int deadDelayCounter;

	// Seconds to wait after a rewarded ad before the next one.
	public float rewardedDelay = 300f;
	[HideInInspector]
	public float rewardedDelayCounter;
	[HideInInspector]
	public bool rewardedAdsShown;
	[HideInInspector]
	public bool rewardedAdIsShowing;

	private Action rewardAction;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(instance);
		}
		instance = this;
	}

	void Update()
	{
		if (rewardedDelayCounter > 0)
		{
			rewardedDelayCounter -= Time.unscaledDeltaTime;
			if (rewardedDelayCounter <= 0)
			{
				rewardedDelayCounter = 0;
				rewardedAdsShown = false;
			}
		}
	}

	public void ShowAds()
	{
		if (deadDelayCounter >= deadDelay && Advertisement.IsReady(interstitialPlacement))
		{
			deadDelayCounter = 0;
			Advertisement.Show(interstitialPlacement);
		}
	}

	public bool IsRewardedAdsAvailable()
	{
		return !rewardedAdIsShowing && rewardedDelayCounter <= 0 && Advertisement.IsReady(rewardedPlacement);
	}

	/// <summary>
	/// onRewarded is what the asking screen gives for a watched ad (the revive passes its own);
	/// without it the bonus coins screen opens.
	/// </summary>
	public void ShowRewardedAds(Action onRewarded = null)
	{
		if (!IsRewardedAdsAvailable())
		{
			return;
		}
		rewardAction = onRewarded;
		rewardedAdIsShowing = true;
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleRewardedResult;
		Advertisement.Show(rewardedPlacement, options);
	}

	private void HandleRewardedResult(ShowResult result)
	{
		rewardedAdIsShowing = false;
		Action reward = rewardAction;
		rewardAction = null;
		if (result != ShowResult.Finished)
		{
			return;
		}
		rewardedAdsShown = true;
		rewardedDelayCounter = rewardedDelay;
		if (reward != null)
		{
			reward();
		}
		else
		{
			TG_StaticVars.instance.adScreen.Show();
		}
	}
}
