/*
 * A collectible letter that spells out the current word held in TG_StaticVars. The player collects
 * it on contact, while a drone's touch makes it fly toward that drone each frame until it arrives
 * and is collected. Collecting returns the letter to the pool, advances textIndex and relabels
 * every letter in the scene with the next character. Finishing the word launches the player and
 * picks a new word one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_Letter : MonoBehaviour
{
    public float speed = 10;
    public Text text;

    private Vector3 direction;
    private Transform targetDrone;

    /// <summary>
    /// True while a drone is pulling the letter; it also stops the player from collecting the
    /// letter directly.
    /// </summary>
    public bool coinDroneSave;

    /// <summary>
    /// Clears the drone pull so the letter starts out idle.
    /// </summary>
    public void Reset()
    {
        coinDroneSave = false;
    }

    void Update()
    {
        if (coinDroneSave)
        {
            // Passing true for worldPositionStays keeps the letter at its world position when it
            // moves under the shared object parent.
            transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);

            if (targetDrone != null)
            {
                var theDroneTargetPos = targetDrone.position;
                var theDistance = Vector2.Distance(transform.position, theDroneTargetPos);

                // Coming within one unit of the drone counts as arrival.
                if (theDistance <= 1)
                {
                    coinDroneSave = false;
                    GetLetter();
                }
                else
                {
                    direction = theDroneTargetPos - transform.position;
                    direction.Normalize();

                    var pos = transform.position;
                    var step = speed * Time.deltaTime;
                    // The step is clamped so the letter never overshoots. For example, speed 10
                    // with a 0.2 s frame gives a step of 2, but with 1.5 left the letter moves
                    // only 1.5.
                    if (step > theDistance)
                    {
                        step = theDistance;
                    }
                    // Only x and y move, so the letter keeps its z.
                    pos.x += direction.x * step;
                    pos.y += direction.y * step;
                    transform.position = pos;
                }
            }
        }
    }

    public void GetLetter()
    {
        TG_ObjectPooler.instance.SaveGameObject(gameObject);

        TG_StaticVars.instance.textIndex++;
        TG_SoundManager.instance.PlayGetLetterSound();

        TG_StaticVars.instance.letterScreen.ActivateText();
        ChangeNextLetters();

        // The word is done once the index reaches its length; the player flies 100 per letter, so
        // a 5-letter word gives 500.
        if (TG_StaticVars.instance.textIndex >= TG_StaticVars.instance.textCurrent.Length)
        {
            TG_SoundManager.instance.PlayCompletedLetterSound();
            var flyDistance = TG_StaticVars.instance.textCurrent.Length * 100;
            TG_PlayerManager.instance.MakePlayerFlyOn(flyDistance);
            DOVirtual.DelayedCall(1, RandomTextAgain);

            TG_StaticVars.instance.letterScreen.ResetText();
        }
    }

    /// <summary>
    /// Every "letter"-tagged object shows the character at textIndex, or "X" when the word is done,
    /// so every letter on screen shows the next character the word needs.
    /// </summary>
    void ChangeNextLetters()
    {
        var letters = GameObject.FindGameObjectsWithTag("letter");

        var index = TG_StaticVars.instance.textIndex;
        var isDone = false;

        if (index >= TG_StaticVars.instance.textCurrent.Length)
        {
            isDone = true;
        }

        for (int i = 0, l = letters.Length; i < l; i++)
        {
            var theLetter = letters[i].GetComponent<TG_Letter>();

            if (isDone)
            {
                theLetter.text.text = "X";
            }
            else
            {
                // Substring(index, 1) needs textIndex below the length, and isDone guarantees that
                // here.
                theLetter.text.text = TG_StaticVars.instance.textCurrent.Substring(TG_StaticVars.instance.textIndex, 1);
            }
        }
    }

    void RandomTextAgain()
    {
        TG_StaticVars.instance.GetRandomText();
        ChangeNextLetters();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (!coinDroneSave)
            {
                GetLetter();
            }
        }
        else if (other.tag == "Drone")
        {
            targetDrone = other.transform;
            coinDroneSave = true;
        }
    }
}
