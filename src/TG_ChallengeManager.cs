using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Singleton that fills three slots from allChallenges. Each slot remembers its position in the
/// list, and no type appears in two slots at once.
/// </summary>
public class TG_ChallengeManager : MonoBehaviour
{
    public static TG_ChallengeManager instance;                 // Instance of the class.

    public List<TG_Challenge> allChallenges;             // All achievements in the game.
    public TG_Challenge[] currentChallenges;                    // Current 3 achievements to show.
    /// <summary>
    /// For each slot, the index in allChallenges where the next search begins. Searching forward
    /// from here means completed challenges are passed over in list order.
    /// </summary>
    public int[] challengesCurrentIndex;       // Current current achievements progress in the allachievements game object.

    // UI text.
    public Text distanceTitle;
    public Text distanceTotal;
    public Text distanceOneGo;
    public Text coinTitle;
    public Text coinTotal;
    public Text coinOneGo;
    public Text killEnemyTitle;
    public Text killEnemyTotal;
    public Text killEnemyOneGo;
    public Text getPowerUpTitle;
    public Text getPowerUpTotal;
    public Text getPowerUpOneGo;
    public Text jumpTitle;
    public Text jumpTotal;
    public Text jumpOneGo;

    // Sets instance of the class.
    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
    }

    // Use this for initialization.
    void Start()
    {
        // The arrays are made in Start. Any GetChallenge call made before this runs throws.
        currentChallenges = new TG_Challenge[3];
        challengesCurrentIndex = new int[3];

        GetInitialChallenges();
    }

    // Get initial achievement (3 achievements)
    public void GetInitialChallenges()
    {
        // Go through each slot (3 slots).
        GetChallenge(0);
        GetChallenge(1);
        GetChallenge(2);
    }

    // Get achievement.
    public void GetChallenge(int currentChallengeIndex, bool afterReset = false)
    {
        // Get all achievements length.
        int allChallengesLen = allChallenges.Count;
        int allChallengesIndex = 0;

        bool got = false;

        // Find the new one from last the progress in all achievements.
        allChallengesIndex = challengesCurrentIndex[currentChallengeIndex];
        for (; allChallengesIndex < allChallengesLen; allChallengesIndex++)
        {
            // Check if the achievement is completed.
            if (!allChallenges[allChallengesIndex].completed)
            {
                // Set to get new.
                bool getNew = false;

                // Other empty slots are skipped, so GetInitialChallenges fills slot 0 with no type
                // limit, slot 1 unlike slot 0, and slot 2 unlike both.
                int len = 3;
                for(int a = 0; a < len; a++)
                {
                    // If same index, skip.
                    if (a == currentChallengeIndex)
                    {
                        continue;
                    }

                    if (currentChallenges[a] == null)
                    {
                        continue;
                    }

                    // Check if current achievement type is the same to new achievement type.
                    if (currentChallenges[a].type == allChallenges[allChallengesIndex].type)
                    {
                        // Same.
                        getNew = true;
                    }
                    else
                    {
                    }
                }

                // Set to old.
                if (getNew)
                {
                    continue;
                }

                // Set new challenge to the slot.
                currentChallenges[currentChallengeIndex] = allChallenges[allChallengesIndex];
                challengesCurrentIndex[currentChallengeIndex] = allChallengesIndex;
                got = true;
                break;
            }
        }


        // When nothing is found, every challenge is reset and the search starts again from 0, once.
        // If allChallenges is empty, or has fewer than three distinct types, nothing fits then
        // either and the slot keeps what it had.
        if (!got && !afterReset)
        {
            // Reset all achievements.
            ResetChallenges();

            challengesCurrentIndex[currentChallengeIndex] = 0;
            GetChallenge(currentChallengeIndex, true);
        }
    }

    // Check if achievement completed.
    private void CheckAllChallengesCompleted()
    {
        // Set to currently it completed.
        bool allCompleted = true;

        // Go through all achievements.
        int cnt = allChallenges.Count;
        int i = 0;
        for (i = 0; i < cnt; i++)
        {
            // If one achievement not complete, means not all achievemnt completed.
            if (!allChallenges[i].completed)
            {
                allCompleted = false;
                break;
            }
        }

        // Reset all achievements.
        if (allCompleted)
        {
            ResetChallenges();
        }
    }

    // Reset all achievements.
    private void ResetChallenges()
    {
        int len = allChallenges.Count;
        int i = 0;
        for (i = 0; i < len; i++)
        {
            allChallenges[i].Reset();
        }
    }

    // Find challenge by ID.
    public TG_Challenge FindChallengeByID(string id)
    {
        int allChallengeCount = allChallenges.Count;
        int i = 0;
        for (i = 0; i < allChallengeCount; i++)
        {
            if (allChallenges[i].id == id)
            {
                return allChallenges[i];
            }
        }
        return null;
    }

    // Reassign current value to counter.
    public void ReassignCounter(TG_Challenge script)
    {
        if (script.distanceTotal > 0f)
        {
            script.distanceTotalCounter = script.currentCounter;
        }
        else if (script.distanceOneTime > 0f)
        {

        }
        else if (script.collectCoinTotal > 0)
        {
            script.collectCoinTotalCounter = script.currentCounter;
        }
        else if (script.collectCoinOneTime > 0)
        {

        }
        else if (script.killEnemyTotal > 0)
        {
            script.killEnemyTotalCounter = script.currentCounter;
        }
        else if (script.killEnemyOneTime > 0)
        {

        }
        else if (script.getPowerUpTotal > 0)
        {
            script.getPowerUpTotalCounter = script.currentCounter;
        }
        else if (script.getPowerUpOneTime > 0)
        {

        }
        else if (script.jumpTotal > 0)
        {
            script.jumpTotalCounter = script.currentCounter;
        }
        else if (script.jumpOneTime > 0)
        {
        }
    }

    // Get a challenge information.
    public TG_Challenge GetChallengeInfo(int currentChallengeIndex)
    {
        // Get the challenge.
        TG_Challenge script = currentChallenges[currentChallengeIndex];

        // Get the description.
        // Distance (Total).
        if (script.distanceTotal > 0f)
        {
            script.description = distanceTitle.text + " " + script.distanceTotal + " " + distanceTotal.text;
            script.font = distanceTitle.font;
            script.fontSize = distanceTitle.fontSize;
            // The float distance is cut to an int, so a goal of 99.9 shows and checks against 99.
            script.nextCounter = (int)script.distanceTotal;
            script.currentCounter = (int)script.distanceTotalCounter;
        }
        // Distance (One go).
        else if (script.distanceOneTime > 0f)
        {
            script.description = distanceTitle.text + " " + script.distanceOneTime + " " + distanceOneGo.text;
            script.font = distanceTitle.font;
            script.fontSize = distanceTitle.fontSize;
            script.nextCounter = (int)script.distanceOneTime;
            script.currentCounter = (int)script.distanceOneTimeCounter;
        }
        // Coin (Total)
        else if (script.collectCoinTotal > 0)
        {
            script.description = coinTitle.text + " " + script.collectCoinTotal + " " + coinTotal.text;
            script.font = coinTitle.font;
            script.fontSize = coinTitle.fontSize;
            script.nextCounter = script.collectCoinTotal;
            script.currentCounter = script.collectCoinTotalCounter;
        }
        // Coin (One go)
        else if (script.collectCoinOneTime > 0)
        {
            script.description = coinTitle.text + " " + script.collectCoinOneTime + " " + coinOneGo.text;
            script.font = coinTitle.font;
            script.fontSize = coinTitle.fontSize;
            script.nextCounter = script.collectCoinOneTime;
            script.currentCounter = script.collectCoinOneTimeCounter;
        }
        // Enemy (Total)
        else if (script.killEnemyTotal > 0)
        {
            script.description = killEnemyTitle.text + " " + script.killEnemyTotal + " " + killEnemyTotal.text;
            script.font = killEnemyTitle.font;
            script.fontSize = killEnemyTitle.fontSize;
            script.nextCounter = script.killEnemyTotal;
            script.currentCounter = script.killEnemyTotalCounter;
        }
        // Enemy (One go)
        else if (script.killEnemyOneTime > 0)
        {
            script.description = killEnemyTitle.text + " " + script.killEnemyOneTime + " " + killEnemyOneGo.text;
            script.font = killEnemyTitle.font;
            script.fontSize = killEnemyTitle.fontSize;
            script.nextCounter = script.killEnemyOneTime;
            script.currentCounter = script.killEnemyOneTimeCounter;
        }
        // Power up (Total)
        else if (script.getPowerUpTotal > 0)
        {
            script.description = getPowerUpTitle.text + " " + script.getPowerUpTotal + " " + getPowerUpTotal.text;
            script.font = getPowerUpTitle.font;
            script.fontSize = getPowerUpTitle.fontSize;
            script.nextCounter = script.getPowerUpTotal;
            script.currentCounter = script.getPowerUpTotalCounter;
        }
        // Power up (One go)
        else if (script.getPowerUpOneTime > 0)
        {
            script.description = getPowerUpTitle.text + " " + script.getPowerUpOneTime + " " + getPowerUpOneGo.text;
            script.font = getPowerUpTitle.font;
            script.fontSize = getPowerUpTitle.fontSize;
            script.nextCounter = script.getPowerUpOneTime;
            script.currentCounter = script.getPowerUpOneTimeCounter;
        }
        // Jump (Total)
        else if (script.jumpTotal > 0)
        {
            script.description = jumpTitle.text + " " + script.jumpTotal + " " + jumpTotal.text;
            script.font = jumpTitle.font;
            script.fontSize = jumpTitle.fontSize;
            script.nextCounter = script.jumpTotal;
            script.currentCounter = script.jumpTotalCounter;
        }
        // Jump (One go)
        else if (script.jumpOneTime > 0)
        {
            script.description = jumpTitle.text + " " + script.jumpOneTime + " " + jumpOneGo.text;
            script.font = jumpTitle.font;
            script.fontSize = jumpTitle.fontSize;
            script.nextCounter = script.jumpOneTime;
            script.currentCounter = script.jumpOneTimeCounter;
        }

        // Return the achievement.
        return script;
    }

    // Skip the achievement.
    public void ChallengeSkip(int currentChallengeIndex)
    {
        // Marks the challenge completed without progress, so GetChallenge will pass over it until
        // the next reset.
        TG_Challenge script = currentChallenges[currentChallengeIndex];

        // Reset the current achievement counter.
        script.currentCounter = 0;

        script.completed = true;
    }

    /// <summary>
    /// Adds this run's statistics to the challenge. Total kinds build up across calls, and one-time
    /// kinds are replaced. Calling this twice for one run counts the totals twice.
    /// </summary>
    public TG_Challenge CheckChallengeCompleted(int currentChallengeIndex)
    {
        // Get the challenge.
        TG_Challenge script = currentChallenges[currentChallengeIndex];

        // Distance (Total)
        if (script.distanceTotal > 0f)
        {
            script.nextCounter = (int)script.distanceTotal;
            // The run distance is cut to an int before it is added. Runs of 0.9 therefore add
            // nothing.
            script.distanceTotalCounter += (int)TG_Statistic.instance.distanceCurrent;
            script.currentCounter = (int)script.distanceTotalCounter;
        }
        // Distance (One go)
        else if (script.distanceOneTime > 0f)
        {
            script.nextCounter = (int)script.distanceOneTime;
            script.currentCounter = (int)TG_Statistic.instance.distanceCurrent;
        }
        // Coin (Total)
        else if (script.collectCoinTotal > 0)
        {
            script.nextCounter = script.collectCoinTotal;
            script.collectCoinTotalCounter += TG_Statistic.instance.coinCurrent;
            script.currentCounter = script.collectCoinTotalCounter;
        }
        // Coin (One go)
        else if (script.collectCoinOneTime > 0)
        {
            script.nextCounter = script.collectCoinOneTime;
            script.currentCounter = TG_Statistic.instance.coinCurrent;
        }
        // Enemy (Total)
        else if (script.killEnemyTotal > 0)
        {
            script.nextCounter = script.killEnemyTotal;
            script.killEnemyTotalCounter += TG_Statistic.instance.enemyKilledCurrent;
            script.currentCounter = script.killEnemyTotalCounter;
        }
        // Enemy (One go)
        else if (script.killEnemyOneTime > 0)
        {
            script.nextCounter = script.killEnemyOneTime;
            script.currentCounter = TG_Statistic.instance.enemyKilledCurrent;
        }
        // Power up (Total)
        else if (script.getPowerUpTotal > 0)
        {
            script.nextCounter = script.getPowerUpTotal;
            script.getPowerUpTotalCounter += TG_Statistic.instance.getPowerUpCurrent;
            script.currentCounter = script.getPowerUpTotalCounter;
        }
        // Power up (One go)
        else if (script.getPowerUpOneTime > 0)
        {
            script.nextCounter = script.getPowerUpOneTime;
            script.currentCounter = TG_Statistic.instance.getPowerUpCurrent;
        }
        // Jump (Total)
        else if (script.jumpTotal > 0)
        {
            script.nextCounter = script.jumpTotal;
            script.jumpTotalCounter += TG_Statistic.instance.jumpTimesCurrent;
            script.currentCounter = script.jumpTotalCounter;
        }
        // Jump (One go)
        else if (script.jumpOneTime > 0)
        {
            script.nextCounter = script.jumpOneTime;
            script.currentCounter = TG_Statistic.instance.jumpTimesCurrent;
        }

        // Check if challenge complete.
        if (script.currentCounter >= script.nextCounter)
        {
            script.completed = true;
        }

        // Reutrn the achievement.
        return script;
    }

    // Game runs in its step.
    void Update()
    {
        
    }
}
