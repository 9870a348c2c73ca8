/*
 * Shows the shared current string as one black Text element per character, each placed under a
 * common parent. ActivateText makes the object visible, fades it in, turns the character at
 * position textIndex minus one white, and fades out after one second. ResetText waits, destroys
 * every letter, then rebuilds them from the string as it reads then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_LetterUI : MonoBehaviour {

    public GameObject basetextPrefab;
    public Transform textParent;
    List<Text> savedText;


    // Use this for initialization
    void Awake () {
        // The list is created here so that it exists before Start fills it.
        savedText = new List<Text>();
    }

    void Start() {
        SpawnTextUI();
    }

    void SpawnTextUI() {
        string str = TG_StaticVars.instance.textCurrent;
        int length = str.Length;

        for (int i = 0; i < length; i++) {
            GameObject g  = Instantiate(basetextPrefab);
            RectTransform r   = g.GetComponent<RectTransform>();
            // Passing false keeps the prefab's local layout instead of its world position.
            r.SetParent(textParent, false);
            r.localScale        = Vector3.one;

            Text t   = g.GetComponent<Text>();
            t.text   = str[i].ToString();
            t.color  = Color.black;
            savedText.Add(t);
        }
    }

    public void ActivateText() {
        gameObject.SetActive(true);
        StartCoroutine(DoActivateText());
    }

    IEnumerator DoActivateText() {
        TG_UIAnimations uiAnim = gameObject.GetComponent<TG_UIAnimations>();

        yield return null;
 
        uiAnim.FadeIn();

        yield return null;
     
        // textIndex is read as one-based, so a value of 3 whitens the third character, and a value
        // of 0 gives index -1, which throws.
        int currentTextIndex = TG_StaticVars.instance.textIndex - 1;
        Color clr            = savedText[currentTextIndex].color;
        clr                  = Color.white;
        savedText[currentTextIndex].color = clr;
       
        yield return new WaitForSeconds(1f);
        
        uiAnim.FadeOut(1f);
    }

    public void ResetText() {
        gameObject.SetActive(true);
        StartCoroutine(DoReset());
    }

    IEnumerator DoReset() {
        // The old letters stay on screen for 2.2 seconds before they are removed.
        yield return new WaitForSeconds(2.2f);

        for (int i = 0; i < savedText.Count; i++) {
            Destroy(savedText[i].gameObject);
        }

        yield return null;
        savedText.Clear();

        yield return null;
        // textCurrent is read again here, so a string that has changed since Start produces a new
        // set of letters.
        SpawnTextUI();
    }
}
