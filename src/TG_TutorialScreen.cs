/*
 * Runs the in-game tutorial as a sequence of messages per step. Each step owns an array of Text
 * objects whose text, font and size are copied into the main character's chat balloon and typed
 * out one character at a time. ShowTap opens a step when called unforced with no balloon showing,
 * then handles each further tap. A tap during typing completes the current message, a tap after it
 * advances to the next one, and a tap after the last fully shown message unpauses the tutorial and
 * returns false. Game time is frozen while messages show, so typing waits on real time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_TutorialScreen : MonoBehaviour {

    public GameObject[] tapEnemy;
    public GameObject[] tapObstacle;
    public GameObject[] tapCoin;
    public GameObject[] tapJump;
    public GameObject[] tapJump2;
    public GameObject[] tapFinished;

    /// <summary>
    /// currentCounter indexes the message shown from the current array, and currentSize is that
    /// array's length; both are set when a step opens.
    /// </summary>
    public int currentCounter;
    public int currentSize;
    Coroutine animateCourotine;
    /// <summary>
    /// corotineFinished is true once the current message is fully shown. lastText holds its full
    /// text, so a tap can show it at once.
    /// </summary>
    bool corotineFinished;
    string lastText = string.Empty;

    /// <summary>
    /// Routes tutorialStep 0 to 5 to its message array, always forced so the call advances the open
    /// sequence. It returns false only when that step's messages are used up; any other step value
    /// shows nothing and returns true.
    /// </summary>
    public bool NextTutorial()
    {
        bool ableToShow = true;
        if (TG_StaticVars.instance.tutorialStep == 0)
        {
            ableToShow = ShowTapEnemy(true);
            if (!ableToShow)
            {
                return false;
            }
        }
        else if (TG_StaticVars.instance.tutorialStep == 1)
        {
            ableToShow = ShowTapCoin(true);
            if (!ableToShow)
            {
                return false;
            }
        }
        else if (TG_StaticVars.instance.tutorialStep == 2)
        {
            ableToShow = ShowTapObstacle(true);
            if (!ableToShow)
            {
                return false;
            }
        }
        else if (TG_StaticVars.instance.tutorialStep == 3)
        {
            ableToShow = ShowTapJump(true);
            if (!ableToShow)
            {
                return false;
            }
        }
        else if (TG_StaticVars.instance.tutorialStep == 4)
        {
            ableToShow = ShowTapJump2(true);
            if (!ableToShow)
            {
                return false;
            }
        }
        else if (TG_StaticVars.instance.tutorialStep == 5)
        {
            ableToShow = ShowTapFinished(true);
            if (!ableToShow)
            {
                return false;
            }
        }
        return true;
    }


    public bool ShowTap(bool forced, GameObject[] objs)
    {
        // Runs when no balloon is showing or when forced. An unforced call while the balloon is up
        // does nothing and returns true.
        if (!TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.activeInHierarchy || forced)
        {
            TG_StaticVars.instance.tutorialPaused = true;
            HideAll();
            Text chatText = TG_PlayerManager.instance.mainCharControl.balloonChatText;
            if (!forced && !TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.activeInHierarchy)
            {
                currentCounter = 0;
                currentSize = objs.Length;
                TG_StaticVars.instance.fingerTap.parent.gameObject.SetActive(true);
                TG_StaticVars.instance.tutorialBlind.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
            }
            else
            {
                currentCounter++;
                // Past the last message: a fully typed message ends the step; one still typing is
                // completed, the counter is stepped back and the go hint is shown. Example with 3
                // messages and counter 2 typing: a tap makes 3, completes message 2 and returns to
                // 2, and the next tap makes 3 again and ends the step.
                if (currentCounter >= currentSize)
                {
                    if (corotineFinished)
                    {
                        TG_StaticVars.instance.tutorialPaused = false;
                        return false;
                    }
                    else
                    {
                        if (animateCourotine != null)
                        {
                            StopCoroutine(animateCourotine);
                        }
                        chatText.text = lastText;
                        corotineFinished = true;
                        currentCounter--;
                        TG_StaticVars.instance.fingerTap.gameObject.SetActive(false);
                        TG_StaticVars.instance.goTap.gameObject.SetActive(true);
                        return true;
                    }

                }
            }
            objs[currentCounter].SetActive(true);
            // Freezes game time while a message is up. The settings screen's Hide checks
            // tutorialPaused, so it won't undo this.
            Time.timeScale = 0;
            TG_StaticVars.instance.tutorialAbleToContinue = true;
            TG_StaticVars.instance.fingerTap.gameObject.SetActive(false);
            TG_StaticVars.instance.goTap.gameObject.SetActive(false);
            TG_StaticVars.instance.zoomIn = true;
            TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.SetActive(true);
            Text objText = objs[currentCounter].GetComponent<Text>();
            chatText.text = objText.text;
            chatText.font = objText.font;
            chatText.fontSize = objText.fontSize;
            // A tap during typing takes the else branch. The message just loaded is replaced by
            // the full previous text and the counter is stepped back, so the next tap loads that
            // same next message and types it.
            if (animateCourotine != null) {
                StopCoroutine(animateCourotine);
                if (corotineFinished)
                {
                    corotineFinished = false;
                    animateCourotine = StartCoroutine(AnimateText(chatText));
                }
                else
                {
                    chatText.text = lastText;
                    corotineFinished = true;
                    currentCounter--;
                    TG_StaticVars.instance.fingerTap.gameObject.SetActive(true);
                    TG_StaticVars.instance.goTap.gameObject.SetActive(false);
                }
            }
            
            else
            {
                corotineFinished = false;
                animateCourotine = StartCoroutine(AnimateText(chatText));
            }
            
        }
        
        return true;
    }

    public bool ShowTapEnemy(bool forced = false)
    {
        return ShowTap(forced, tapEnemy);
    }
    public bool ShowTapObstacle(bool forced = false)
    {
        return ShowTap(forced, tapObstacle);
    }
    public bool ShowTapCoin(bool forced = false)
    {
        return ShowTap(forced, tapCoin);
    }
    public bool ShowTapJump(bool forced = false)
    {
        return ShowTap(forced, tapJump);
    }
    public bool ShowTapJump2(bool forced = false)
    {
        return ShowTap(forced, tapJump2);
    }
    public bool ShowTapFinished(bool forced = false)
    {
        return ShowTap(forced, tapFinished);
    }

    /// <summary>
    /// Stores the full text in lastText, clears the label, then appends one character per 0.01 s of
    /// real time with a sound each time. When done, the last message (counter &gt;= size - 1) gets
    /// the go hint and earlier ones the finger hint; with size 3, counter 2 gets go.
    /// </summary>
    IEnumerator AnimateText(Text text)
    {
        string strComplete = text.text;
        lastText = strComplete;
        int i = 0;
        text.text = string.Empty;
        while (i < strComplete.Length)
        {
            TG_SoundManager.instance.PlayTextSound();
            text.text += strComplete[i++];
            yield return WaitForRealSeconds(0.01f);
        }
        corotineFinished = true;
        if (currentCounter >= currentSize - 1)
        {
            TG_StaticVars.instance.fingerTap.gameObject.SetActive(false);
            TG_StaticVars.instance.goTap.gameObject.SetActive(true);
        }
        else
        {
            TG_StaticVars.instance.fingerTap.gameObject.SetActive(true);
            TG_StaticVars.instance.goTap.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Polls realtimeSinceStartup each frame because WaitForSeconds uses scaled time and would not
    /// finish while timeScale is 0.
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float delay)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + delay)
        {
            yield return null;
        }
    }

    public void HideArray(GameObject[] objs)
    {
        int size = objs.Length;
        for (int i = size - 1; i >= 0; i--)
        {
            objs[i].SetActive(false);
        }
    }
    public void HideAll()
    {
        HideArray(tapEnemy);
        HideArray(tapObstacle);
        HideArray(tapCoin);
        HideArray(tapJump);
        HideArray(tapJump2);
        HideArray(tapFinished);
        TG_StaticVars.instance.fingerTap.gameObject.SetActive(false);
        TG_StaticVars.instance.goTap.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes the tutorial overlay by fading the blind out, turning off zoomIn and the chat
    /// balloon, then hiding every message and both hints.
    /// </summary>
    public void HideBlind()
    {
        TG_StaticVars.instance.fingerTap.gameObject.SetActive(true);
        TG_StaticVars.instance.tutorialBlind.GetComponent<DOTweenAnimation>().DORestartById("fadeOut");
        TG_StaticVars.instance.zoomIn = false;
        TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.SetActive(false);
        HideAll();
    }

}
