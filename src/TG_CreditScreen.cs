/*
 * Credit panel opened with Show, which also reports the screen view to the two tracking
 * singletons. It closes through Hide, from the back button or, while TG_StaticVars exists, from
 * Escape or Z.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class TG_CreditScreen : MonoBehaviour
{

    public GameObject objectScroll;
    public float speed;
    public float endY;
    public Button back;

    void Start()
    {

        back.onClick.AddListener(Hide);
    }

    void ListenToInput()
    {
        if (TG_StaticVars.instance == null)
            return;

        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
            Hide();
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        TG_GoogleAnalyticManager.instance.TrackScreen("Credit Screen");
        Dictionary<string, string> valueEvent = new Dictionary<string, string>();
        valueEvent.Add("Screen", "Credit Screen");
        TG_Appflyer.instance.TrackRichEvent("Game Screen", valueEvent);
    }

    /// <summary>
    /// Plays the click sound before deactivating, for the back button and for the keys alike.
    /// </summary>
    public void Hide()
    {
        TG_SoundManager.instance.PlayClickSound();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts the scrolling credits back at local y = -155, leaving x and z as they are.
    /// </summary>
    public void RestartPlace()
    {
        RectTransform rectTransform = objectScroll.GetComponent<RectTransform>();
        Vector3 pos = rectTransform.localPosition;
        pos.y = -155f;
        rectTransform.localPosition = pos;
    }

    // Update is called once per frame
    void Update()
    {

        ListenToInput();
    }
}
