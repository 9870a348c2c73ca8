/*
 * Runs a lucky-spin screen that charges coinPrice coins, scrolls a horizontal strip of pooled
 * reward tiles to a stop and grants the tile that lands in the centre. Awake builds the pool from
 * the bonuses prefabs and Start lays out the first tiles. The spin button starts the DoSpin
 * coroutine, which moves, recycles and respawns tiles each frame, then snaps the nearest tile to x
 * = 0, reads its name and passes it to GetReward. The activeBonuses list and the newPos and
 * distanceTomid fields are shared between these steps. FadeIn must be called to reopen the screen
 * after each spin, since a spin hides the wheel and the spin button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TG_LuckySpin : MonoBehaviour
{
    [Header("UI Element")]
    [SerializeField] Button spinButton;
    [SerializeField] Button skipButton;
    [SerializeField] Text coinText;
    [SerializeField] Text diamondText;
    [SerializeField] GameObject activateText;
    [SerializeField]
    [Header("Reward UI Element")]
    GameObject wheelObject;
    [SerializeField] GameObject[] rewardGO;
    [SerializeField] Image whiteImage;
    [SerializeField] ParticleSystem particle;
    [Header("Spin Item")]
    [SerializeField] Transform bonusParentTransform;
    [SerializeField] GameObject[] bonuses;
    /// <summary>
    /// Count of unlocked costumes, read in Awake before PoolBonus. Below 3, the prefab at
    /// indexOfStart3Heroes is left out of the pool.
    /// </summary>
    int unlockedHeroesTotal = 1;
    /// <summary>
    /// Every instantiated tile, active or not. GetPooledGO picks from it, and the spin loop scans
    /// it to retire tiles that have scrolled past.
    /// </summary>
    List<GameObject> pooledBonuses;
    /// <summary>
    /// Tiles currently shown, in spawn order, so the last entry is the rightmost tile, and new
    /// tiles are placed after it.
    /// </summary>
    List<GameObject> activeBonuses;
    Vector3 lastBonusRectPos;
    /// <summary>
    /// Width of one tile, taken from the first prefab's sizeDelta.x. All spacing, the retire limit
    /// and the centre window are based on it, so every prefab is spaced as if it had this width.
    /// </summary>
    float bonusFrameWidth;
    /// <summary>
    /// Scratch position shared by Start and DoSpin. Only x is set before each SpawnBonus call, so y
    /// and z carry over from the last value written.
    /// </summary>
    Vector3 newPos;
    string bonusName;
    /// <summary>
    /// Rounded x offset of the centred tile from zero, counted down while DoSpin eases the strip
    /// into place.
    /// </summary>
    float distanceTomid;
    [Header("Spin Setting")]
    public int coinPrice;
    [SerializeField] bool isSpining = false;
    [SerializeField] float spinSpeed;
    [SerializeField] float spinTime;
    [SerializeField] float fadeSpeed;
    /// <summary>
    /// Index in bonuses of the prefab left out of the pool while fewer than 3 costumes are
    /// unlocked.
    /// </summary>
    public int indexOfStart3Heroes;
    void Awake()
    {
        // Must be read before PoolBonus below, which uses it to decide whether to skip a prefab.
        unlockedHeroesTotal = TG_CostumeManager.instance.FindTotalUnlockedCostume();
        activeBonuses = new List<GameObject>();
        pooledBonuses = new List<GameObject>();
        PoolBonus();
        RectTransform frameRect = bonuses[0].GetComponent<RectTransform>();
        bonusFrameWidth = frameRect.sizeDelta.x;
        spinButton.onClick.AddListener(_Spin);
        skipButton.onClick.AddListener(_Skip);
        isSpining = false;
        if (TG_Statistic.instance != null)
        {
            coinText.text = string.Empty + TG_Statistic.instance.coinWallet;
            diamondText.text = string.Empty + TG_Statistic.instance.gem;
        }
        // The particles stay hidden until a spin has finished and its reward is shown.
        particle.Stop();
        particle.gameObject.SetActive(false);
    }
    void Start()
    {
        int spawnCount;
        // At least four tiles are laid out. For i = 0..3 and width 200, x is -200, 0, 200, 400, so
        // the second tile starts centred.
        if (bonuses.Length < 4)
        {
            spawnCount = 4;
        }
        else
        {
            spawnCount = bonuses.Length;
        }
        for (int i = 0; i < spawnCount; i++)
        {
            newPos.x = bonusFrameWidth * (i - 1);
            // Non-random mode retries up to the pool size. If every pick hits an active tile,
            // nothing is spawned for that slot.
            SpawnBonus(newPos, false);
        }
        activateText.SetActive(false);
    }
    void OnDestroy()
    {
        // Awake adds the button listeners. They are all removed here when the object is destroyed.
        spinButton.onClick.RemoveAllListeners();
        skipButton.onClick.RemoveAllListeners();
    }
    void Update()
    {
        ListenToInput();
    }
    public void FadeIn()
    {
        TG_SoundManager.instance.PlayMenuMusic();
        int tempCoinWallet = TG_Statistic.instance.coinWallet;
        // The screen opens only when the wallet covers one spin. Otherwise it hides itself and
        // opens the challenges screen instead.
        if (tempCoinWallet >= coinPrice)
        {
            this.gameObject.SetActive(true);
            // A spin before hid the wheel and the spin button, and left its reward shown.
            wheelObject.SetActive(true);
            spinButton.gameObject.SetActive(true);
            // DoSpin leaves the button non-interactable, so this is what allows the next spin.
            // _Spin itself does not check the wallet.
            spinButton.interactable = true;
            activateText.SetActive(false);
            for (int i = 0; i < rewardGO.Length; i++)
            {
                rewardGO[i].SetActive(false);
            }
            this.gameObject.GetComponent<TG_UIAnimations>().FadeIn();
            TG_SoundManager.instance.PlayMenuMusic();
            if (TG_GoogleAnalyticManager.instance != null)
            {
                TG_GoogleAnalyticManager.instance.TrackScreen("LuckySpin Screen");
                Dictionary<string, string> eventValue = new Dictionary<string, string>();
                eventValue.Add("Screen", "LuckySpin");
                TG_Appflyer.instance.TrackRichEvent("Game Screen", eventValue);
            }
        }
        else
        {
            this.gameObject.SetActive(false);
            TG_StaticVars.instance.challengesScreen.FadeIn(true);
        }
    }
    public void DelayedFadeIn(float delayTime)
    {
        // Invoke calls FadeIn by name after delayTime seconds of scaled game time.
        Invoke("FadeIn", delayTime);
    }
    public void FadeOut()
    {
        this.gameObject.GetComponent<TG_UIAnimations>().FadeOut(0);
    }
    /// <summary>
    /// Activates one pooled tile at pos and appends it to activeBonuses, making it the tile the
    /// next spawn is placed after. If GetPooledGO finds no free tile, it does nothing.
    /// </summary>
    void SpawnBonus(Vector3 pos, bool isRandom)
    {
        GameObject bonusObj = GetPooledGO(isRandom);
        if (bonusObj == null)
        {
            return;
        }
        bonusObj.SetActive(true);
        RectTransform rect = bonusObj.GetComponent<RectTransform>();
        rect.anchoredPosition3D = pos;
        activeBonuses.Add(bonusObj);
    }
    void PoolBonus()
    {
        // Each prefab is instantiated twice, so the pool holds 2 × bonuses.Length tiles, or two
        // fewer when one prefab is skipped.
        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < bonuses.Length; i++)
            {
                if (unlockedHeroesTotal < 3 && i == indexOfStart3Heroes)
                {
                    continue;
                }
                GameObject bonus = Instantiate(bonuses[i]);
                // Copying the prefab name drops the "(Clone)" suffix, so GetReward can match the
                // tile's name against its cases.
                bonus.name = bonuses[i].name;
                RectTransform rect = bonus.GetComponent<RectTransform>();
                rect.SetParent(bonusParentTransform, false);
                bonus.SetActive(false);
                pooledBonuses.Add(bonus);
            }
        }
    }
    /// <summary>
    /// Picks a random pool slot and returns it only if that tile is inactive. The random mode tries
    /// once, so a spin frame may spawn nothing. The other mode retries up to pooledBonuses.Count
    /// times. Returns null when no try lands on a free tile.
    /// </summary>
    GameObject GetPooledGO(bool isRandom)
    {
        if (isRandom)
        {
            int index = UnityEngine.Random.Range(0, pooledBonuses.Count);
            if (!pooledBonuses[index].activeInHierarchy)
            {
                return pooledBonuses[index];
            }
        }
        else
        {
            for (int i = 0; i < pooledBonuses.Count; i++)
            {
                int index = UnityEngine.Random.Range(0, pooledBonuses.Count);
                if (!pooledBonuses[index].activeInHierarchy)
                {
                    return pooledBonuses[index];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Leaves for the challenges screen. ListenToInput also calls this on Escape or Z.
    /// </summary>
    void _Skip()
    {
        TG_StaticVars.instance.allBackgrounds.SetActive(false);
        TG_SoundManager.instance.PlayClickSound();
        FadeOut();
        TG_StaticVars.instance.challengesScreen.gameObject.SetActive(true);
        TG_StaticVars.instance.challengesScreen.FadeIn(true);
    }
    /// <summary>
    /// Charges coinPrice from the wallet with no balance check here. DoSpin then hides the spin
    /// button for the rest of the visit, so the check in FadeIn allows one spin per opening.
    /// </summary>
    void _Spin()
    {
        TG_StaticVars.instance.allBackgrounds.SetActive(false);
        activateText.SetActive(false);
        TG_SoundManager.instance.PlayClickSound();
        int tempCoinWallet = TG_Statistic.instance.coinWallet;
        tempCoinWallet -= coinPrice;
        TG_Statistic.instance.coinWallet = tempCoinWallet;
        // Must be true before DoSpin starts, since its main loop runs only while it stays set.
        isSpining = true;
        TG_SoundManager.instance.PlayLuckySpinSound();
        StartCoroutine(DoSpin());
    }
    IEnumerator DoSpin()
    {
        if (TG_Statistic.instance != null)
        {
            coinText.text = string.Empty + TG_Statistic.instance.coinWallet;
            diamondText.text = string.Empty + TG_Statistic.instance.gem;
        }
        spinButton.interactable = false;
        skipButton.gameObject.SetActive(false);
        // The loop below changes spinTime and spinSpeed in place, so their start values are saved
        // and written back once the reward is given. Without that, the next spin would start
        // already stopped.
        float spinTimeReset = spinTime;
        float speedReset = spinSpeed;
        yield return 0;
        while (isSpining)
        {
            for (int i = 0; i < activeBonuses.Count; i++)
            {
                RectTransform bonuseRect = activeBonuses[i].GetComponent<RectTransform>();
                Vector3 bonusPos = bonuseRect.localPosition;
                // Unscaled time keeps the strip moving even when Time.timeScale is 0.
                bonusPos.x -= spinSpeed * Time.unscaledDeltaTime;
                bonuseRect.localPosition = bonusPos;
            }
            spinTime -= Time.unscaledDeltaTime;
            if (spinTime == 0)
            {
                spinTime -= 0.1f;
            }
            // Read before any tile is retired or spawned this frame, so the new tile goes one
            // width to the right of the tile that was rightmost.
            RectTransform lastBonusRect = activeBonuses[activeBonuses.Count - 1].GetComponent<RectTransform>();
            lastBonusRectPos = lastBonusRect.localPosition;
            if (spinTime <= 0)
            {
                isSpining = false;
                TG_SoundManager.instance.stopMultiFunctionSound();
            }

            else
            {
                for (int i = 0; i < pooledBonuses.Count; i++)
                {
                    RectTransform pooledBonusRect = pooledBonuses[i].GetComponent<RectTransform>();
                    newPos = pooledBonusRect.localPosition;
                    // Tiles more than four widths left of centre count as scrolled past. They go
                    // back to the pool and leave activeBonuses.
                    if (newPos.x < -bonusFrameWidth * 4)
                    {
                        pooledBonuses[i].SetActive(false);
                        activeBonuses.Remove(pooledBonuses[i]);
                    }
                }


                // Appends a random tile one width after the rightmost, so the strip keeps its
                // spacing as it grows to the right.
                newPos.x = lastBonusRectPos.x + bonusFrameWidth;
                SpawnBonus(newPos, true);
                // In the second half of the spin, the speed drops by speed / remaining time per
                // second, so it slows harder near the end. With spinTime 4 at the start, 2 left,
                // speed 1000 and a 0.02 s frame, the speed drops by 1000 / 2 × 0.02 = 10.
                if (spinTime <= spinTimeReset * 0.5f)
                {
                    spinSpeed -= (spinSpeed / spinTime) * Time.unscaledDeltaTime;
                }
                if (spinTime < 0)
                {
                    TG_SoundManager.instance.stopMultiFunctionSound();
                }
            }
            yield return 0;
        }
        // Whatever speed is left is dropped at once. The strip is then eased so that one tile sits
        // exactly at x = 0.
        spinSpeed = 0;
        yield return 0;
        float borderX = bonusFrameWidth * 0.5f;
        // Finds the tile within half a width of centre and stores its rounded offset. If none is
        // found, distanceTomid stays 0, since it is reset after each spin.
        for (int i = 0; i < activeBonuses.Count; i++)
        {
            newPos = activeBonuses[i].transform.localPosition;
            if (newPos.x > -borderX && newPos.x < borderX)
            {
                distanceTomid = Mathf.Round(newPos.x);
            }
        }
        yield return 0;
        float distanceToZero = distanceTomid;
        // Moves the strip by a quarter of the offset each frame, reaching zero in four frames. An
        // offset of 40 gives steps of -10: 40, 30, 20, 10, 0. As the offset is a whole number, the
        // quarter steps add up to exactly zero, which the != 0 loop test needs.
        float tempSpeed = distanceToZero * -0.25f;
        if (tempSpeed != 0)
        {
            while (distanceTomid != 0)
            {
                for (int i = 0; i < activeBonuses.Count; i++)
                {
                    RectTransform bonusRect = activeBonuses[i].GetComponent<RectTransform>();
                    newPos = bonusRect.localPosition;
                    newPos.x += tempSpeed;
                    bonusRect.localPosition = newPos;
                }
                distanceTomid += tempSpeed;
                yield return 0;
            }
        }
        else
        {
            // With the offset already 0, tiles from index 1 on are laid out again at -1, 0, 1, …
            // widths from centre. index starts at -2 because it is raised before first use. The
            // first entry of activeBonuses is left where it is.
            int index = -2;
            for (int i = 1; i < activeBonuses.Count; i++)
            {
                index++;
                RectTransform bonusRect = activeBonuses[i].GetComponent<RectTransform>();
                newPos = bonusRect.localPosition;
                newPos.x = (borderX * 2) * index;
                bonusRect.localPosition = newPos;
            }
        }
        distanceTomid = 0;
        yield return 0;
        // The tile now at x = 0 decides the reward. Its name is the prefab name set in PoolBonus.
        // The window is inclusive here, and the last match wins.
        for (int i = 0; i < activeBonuses.Count; i++)
        {
            newPos = activeBonuses[i].transform.localPosition;
            if (newPos.x >= -borderX && newPos.x <= borderX)
            {
                bonusName = activeBonuses[i].name;
            }
        }
        // WaitForSeconds uses scaled time, unlike the rest of this coroutine.
        yield return new WaitForSeconds(1);
        wheelObject.SetActive(false);
        spinButton.gameObject.SetActive(false);
        Color clr = whiteImage.color;
        clr.a = 0;
        whiteImage.color = clr;
        whiteImage.gameObject.SetActive(true);
        // A white flash: alpha rises to 1 and falls back at fadeSpeed per second, so fadeSpeed 2
        // takes about half a second each way. Alpha is set exactly after each loop because the
        // last step can overshoot.
        while (clr.a < 1)
        {
            clr.a += fadeSpeed * Time.unscaledDeltaTime;
            whiteImage.color = clr;
            yield return 0;
        }
        clr.a = 1;
        whiteImage.color = clr;
        yield return 0;
        while (clr.a > 0)
        {
            clr.a -= fadeSpeed * Time.unscaledDeltaTime;
            whiteImage.color = clr;
            yield return 0;
        }
        clr.a = 0;
        whiteImage.color = clr;
        yield return 0;
        whiteImage.gameObject.SetActive(false);
        TG_SoundManager.instance.PlayCompletedLetterSound();
        GetReward(bonusName);
        isSpining = false;
        spinTime = spinTimeReset;
        spinSpeed = speedReset;
        // The skip button comes back only now, so neither it nor the Escape/Z shortcut can leave
        // the screen mid-spin.
        skipButton.gameObject.SetActive(true);
        yield return 0;
        activateText.SetActive(true);
        particle.gameObject.SetActive(true);
        particle.Play();
    }
    /// <summary>
    /// Maps a tile name to its reward panel in rewardGO and to the item name passed to EquipItem,
    /// so rewardGO must hold at least ten entries in this order. BadLuck shows its panel but equips
    /// nothing. An unmatched name only logs an error.
    /// </summary>
    void GetReward(string bonuseName)
    {
        switch (bonuseName)
        {
            case "ExtraLife":
                rewardGO[0].SetActive(true);
                TG_HqManager.instance.itemShopManager.EquipItem("Extra Life", true);
                break;
            case "Shield":
                rewardGO[1].SetActive(true);
                TG_HqManager.instance.itemShopManager.EquipItem("Shield", true);
                break;
            case "RandomPowerUp":
                rewardGO[2].SetActive(true);
                TG_HqManager.instance.itemShopManager.EquipItem("Random Powerup", true);
                break;
            case "BoostStart250m":
                rewardGO[3].SetActive(true);
                TG_HqManager.instance.itemShopManager.EquipItem("Boost 250m", true);
                break;
            case "BoostStart500m":
                rewardGO[4].SetActive(true);
                TG_HqManager.instance.itemShopManager.EquipItem("Boost 500m", true);
                break;
            case "CoinsDouble":
                rewardGO[5].SetActive(true);
                TG_HqManager.instance.itemShopManager.EquipItem("Double Coins", true);
                break;
            case "CoinsTriple":
                rewardGO[6].SetActive(true);
                TG_HqManager.instance.itemShopManager.EquipItem("Triple Coin", true);
                break;
            case "Start2Heroes":
                rewardGO[7].SetActive(true);
                TG_HqManager.instance.itemShopManager.EquipItem("Start 2 Heroes", true);
                break;
            case "Start3Heroes":
                rewardGO[8].SetActive(true);
                TG_HqManager.instance.itemShopManager.EquipItem("Start 3 Heroes", true);
                break;
            case "BadLuck":
                rewardGO[9].SetActive(true);
                break;
            default:
                Debug.LogError("couldn't find any name");
                break;
        }
    }
    /// <summary>
    /// Calls UseItem for each of the nine items GetReward can equip. BadLuck has no item.
    /// </summary>
    public void ResetFlag()
    {
        TG_HqManager.instance.itemShopManager.UseItem("Extra Life");
        TG_HqManager.instance.itemShopManager.UseItem("Shield");
        TG_HqManager.instance.itemShopManager.UseItem("Random Powerup");
        TG_HqManager.instance.itemShopManager.UseItem("Boost 250m");
        TG_HqManager.instance.itemShopManager.UseItem("Boost 500m");
        TG_HqManager.instance.itemShopManager.UseItem("Double Coins");
        TG_HqManager.instance.itemShopManager.UseItem("Triple Coin");
        TG_HqManager.instance.itemShopManager.UseItem("Start 2 Heroes");
        TG_HqManager.instance.itemShopManager.UseItem("Start 3 Heroes");
    }
    /// <summary>
    /// Escape or Z acts like the skip button, but only while that button is visible and the
    /// settings screen is closed. Key-up fires once per press.
    /// </summary>
    void ListenToInput()
    {
        if (TG_StaticVars.instance == null)
        {
            return;
        }
        if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
        {
            return;
        }
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
        {
            if (skipButton.gameObject.activeInHierarchy)
            {
                _Skip();
            }
        }
    }
}
