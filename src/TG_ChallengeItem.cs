/*
 * One challenge row in the challenges screen, with a checkbox, title, progress slider and skip
 * button. CompleteAnimation swaps to the checked box and shrinks it from 5× to normal size over
 * 0.3 s while the white image tween plays. When the shrink finishes, particles and a coin bonus
 * appear, and one second later ChangeChallenge loads the next challenge into the slot. Skipping
 * replaces this row's challenge at once and sets the skip cooldown to 86400 seconds, which is 24
 * hours.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_ChallengeItem : MonoBehaviour
{
    public GameObject checkedBox;
    public GameObject uncheckedBox;

    [HideInInspector]
    public int currentCounter;

    public Text title;
    public Text currentProgress;
    public Slider slider;

    public Image whiteImage;

	public ParticleSystem ps;

    public int index;

    public Button skipButton;

    void Start()
    {
        if (skipButton != null)
        {
            skipButton.onClick.AddListener(SkipChallenge);
            // The skip button starts non-interactable; enabling it is left to other code.
            skipButton.interactable = false;
        }
    }

    void SkipChallenge()
    {
        int index  = this.index;
        // The manager is updated before the screen, so GetChallengeNext and ChangeChallenge read
        // the replacement challenge.
        TG_ChallengeManager.instance.ChallengeSkip(index);
        TG_ChallengeManager.instance.GetChallenge(index);

        TG_StaticVars.instance.challengesScreen.GetChallengeNext(index);
        TG_StaticVars.instance.challengesScreen.ChangeChallenge(index);

        TG_DataFunction.instance.gameData.skipTime = 60*60*24;
    }

    public void Restart()
    {
        uncheckedBox.SetActive(true);
        checkedBox.SetActive(false);
    }

    public void CompleteAnimation()
    {
        Vector3 scale = new Vector3(5, 5, 5);
        uncheckedBox.SetActive(false);
        checkedBox.SetActive(true);
        checkedBox.transform.localScale = scale;
        checkedBox.transform.DOScale(new Vector3 (1, 1, 1), 0.3f).OnComplete(PlayParticleSystem);

        PlayWhiteImage();
    }

    private void PlayParticleSystem()
    {
        ps.Play();

        // The bonus uses the screen's currentIndex, not this row's index field.
        var indexNow = TG_StaticVars.instance.challengesScreen.currentIndex;
        TG_StaticVars.instance.challengesScreen.coinChallengeBonus.Appear (transform.position, 0.5f, TG_ChallengeManager.instance.currentChallenges[indexNow].bonusCoin);
        // A one-second pause lets the particles and coin show before the slot content is replaced.
        DOVirtual.DelayedCall(1.0f, ChangeChallenge);

        TG_SoundManager.instance.PlayCompletedLetterSound();
    }

    private void PlayWhiteImage()
    {
        whiteImage.GetComponent<DOTweenAnimation>().DOPlayById("start");
    }

    public void ChangeChallenge()
    {
        var index = TG_StaticVars.instance.challengesScreen.currentIndex;
        TG_ChallengeManager.instance.GetChallenge(index);

        TG_StaticVars.instance.challengesScreen.GetChallengeNext(index);
        TG_StaticVars.instance.challengesScreen.ChangeChallenge(index);
    }
}
