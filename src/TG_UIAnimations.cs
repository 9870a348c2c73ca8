/*
 * Plays groups of DOTween animations by id, with tweens for the normal fade and tweens2 for the
 * neon fade. FadeOut and FadeOutAnim with a positive delay only arm a timer. Update counts that
 * timer in unscaled time, then reactivates the object and restarts the fadeOut tweens.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TG_UIAnimations : MonoBehaviour {

    public List<DOTweenAnimation> tweens;
    public List<DOTweenAnimation> tweens2;

    /// <summary>
    /// Timer state shared by both delayed fades. A new delayed call resets currTime, so the latest
    /// delay replaces any pending one.
    /// </summary>
    float currTime;
    bool invokeUsed;
    float invokeDelay;

    private void Update()
    {
        if(invokeUsed)
        {
            // Unscaled time keeps the delay running while timeScale is 0. With delay 0.5, the fade
            // starts on the first frame where the summed unscaled frame times reach 0.5.
            currTime += Time.unscaledDeltaTime;
            if(currTime >= invokeDelay)
            {
                currTime = 0;
                gameObject.SetActive(true);
                RestartAllByID("fadeOut", tweens);
                invokeUsed = false;
            }
        }
    }

    //restart all DOTweenAnimation that referenced to this gameobject on list
    public void RestartAll(List<DOTweenAnimation> doTweens)
    {
        int i = 0;
        int loop = doTweens.Count;
        for(i = 0;i<loop;i++)
        {
            DOTweenAnimation tween = doTweens[i];
            tween.DORestart();
        }
    }

    //same with restart all but change to reverse
    public void ReverseAll(List<DOTweenAnimation> doTweens)
    {
        int i = 0;
        int loop = doTweens.Count;
        for (i = 0; i < loop; i++)
        {
            DOTweenAnimation tween = doTweens[i];
            tween.DOPlayBackwards();
        }
    }

    //same with restart all but will only restart tween that have same ID
    public void RestartAllByID(string id, List<DOTweenAnimation> doTweens, bool disableWhenComplete = false)
    {
        int i = 0;
        int loop = doTweens.Count;
        for (i = 0; i < loop; i++)
        {
            DOTweenAnimation tween = doTweens[i];
            tween.DORestartById(id);
        }
    }

#region fade in fade out (Normal)
    public void FadeIn()
    {
        gameObject.SetActive(true);
        RestartAllByID("fadeIn",tweens);
    }

    public void FadeOutAnim(float delay = 0)
    {
        if (delay <= 0)
        {
            RestartAllByID("fadeOut",tweens);
        }
        else
        {
            currTime = 0;
            invokeUsed = true;
            invokeDelay = delay;
        }
    }

    public void FadeOut(float delay = 0)
    {
        // Immediate FadeOut deactivates the object before restarting the fadeOut tweens, whereas
        // FadeOutAnim leaves the active state alone.
        if (delay <= 0)
        {
            gameObject.SetActive(false);
            RestartAllByID("fadeOut", tweens);
        }
        else
        {
            currTime = 0;
            invokeUsed = true;
            invokeDelay = delay;
        }
    }

    void FadeOutDelay()
    {
        gameObject.SetActive(true);
        RestartAllByID("fadeOut", tweens);
    }
#endregion fade in fade out (Normal)

#region fade in fade out (neon)
    public void FadeIn2()
    {
        gameObject.SetActive(true);
        RestartAllByID("fadeIn", tweens2);
    }

    public void FadeOut2()
    {
        gameObject.SetActive(true);
        RestartAllByID("fadeOut", tweens2);
    }
#endregion fade in fade out (neon)

    //disable gameobject
    public void DisableGameObject() {
        gameObject.SetActive(false);
    }


}
