using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// One challenge. GetChallengeInfo and CheckChallengeCompleted treat the first non-zero goal field,
/// in the order distance, coin, enemy, power-up, jump, with total before one-time, as its kind. Any
/// other goal fields set on the same object are ignored.
/// </summary>
public class TG_Challenge : MonoBehaviour
{
    [HideInInspector]
    public string description;

    public Font font;
    public int fontSize;

    public string id = string.Empty;                        // Achievement ID.
    public string title = string.Empty;                     // Title of achievement.
    /// <summary>
    /// Two challenges of the same type are never shown in two slots at the same time.
    /// </summary>
    public string type = string.Empty;                      // Type of achievement. 
    public string androidAchievementID = string.Empty;      // Android achievement ID.
    public string iosAchievementID = string.Empty;          // iOS achievement ID.

    [HideInInspector]
    public int currentCounter;                              // Current achivement counter.
    [HideInInspector]
    public int nextCounter = 1;                             // Next achivement counter.

    public float distanceTotal;                             // Distance: total
    public float distanceOneTime;                           // Distance: one time

    public float distanceTotalCounter;                      // Distance counter: total
    public float distanceOneTimeCounter;                    // Distance counter: one time

    public int collectCoinTotal;                            // Collect coin achievement: total
    public int collectCoinOneTime;                          // Collect coin achievement: one time

    public int collectCoinTotalCounter;                     // Collect coin achievement counter: total
    public int collectCoinOneTimeCounter;                   // Collect coin achievement counter: one time

    public int killEnemyTotal;                              // Smash enemy counter: total
    public int killEnemyOneTime;                            // Smash enemy counter: one time

    public int killEnemyTotalCounter;                       // Smash enemy achievemnt counter: total
    public int killEnemyOneTimeCounter;                     // Smash enemy achievement counter: one time

    public int getPowerUpTotal;                             // Get power up total
    public int getPowerUpOneTime;                           // Get power up one time

    public int getPowerUpTotalCounter;                      // Get power up counter total
    public int getPowerUpOneTimeCounter;                    // Get power up counter one time

    public int jumpTotal;                                   // Jump counter: total
    public int jumpOneTime;                                 // Jump counter: one time

    public int jumpTotalCounter;                            // Jump counter achievement counter: total
    public int jumpOneTimeCounter;                          // Jump counter achievement counter: one time

    public bool completed;                                  // Achievement complete.

    public int bonusCoin;                                   // Bonus coin when achievement complete.

    // Reset values.
    public void Reset()
    {
        currentCounter = 0;
        nextCounter = 1;
        distanceTotalCounter = 0f;
        distanceOneTimeCounter = 0f;
        collectCoinTotalCounter = 0;
        collectCoinOneTimeCounter = 0;
        killEnemyTotalCounter = 0;
        killEnemyOneTimeCounter = 0;
        getPowerUpTotalCounter = 0;
        getPowerUpOneTimeCounter = 0;
        jumpTotalCounter = 0;
        jumpOneTimeCounter = 0;
        completed = false;
    }

    // Submit complete achievement.
    public void SubmitAchievementComplete()
    {
        // Platforms other than iPhone and Android skip the unlock but still report analytics.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                UM_GameServiceManager.Instance.UnlockAchievement(iosAchievementID);
                break;
            case RuntimePlatform.Android:
                UM_GameServiceManager.Instance.UnlockAchievement(androidAchievementID);
                break;
        }

        // Google analytic.
        TG_GoogleAnalyticManager.instance.TrackEvent("Achievement Completed", "" + title, "" + androidAchievementID, bonusCoin);

        // Appflyer.
        Dictionary<string, string> myEventValues = new Dictionary<string, string>();
        myEventValues.Add("Category", "Achievement");
        myEventValues.Add("Title", "" + title);
        myEventValues.Add("Achievement ID", "" + androidAchievementID);
        myEventValues.Add("Bonus Coin", "" + bonusCoin);
        TG_Appflyer.instance.TrackRichEvent("Achievement Completed", myEventValues);
    }
}
