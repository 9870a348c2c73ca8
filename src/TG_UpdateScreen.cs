/*
 * Shows an update prompt that pauses the game. Show sets timeScale to 0, stores the link the
 * download button opens, and hides the dismiss button when forceUpdate is true, leaving only
 * download. Hide restores timeScale to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_UpdateScreen : MonoBehaviour {

    public Text updateText;
    public Button downloadUpdate;
    public Button noUpdate;

    public string linkDownload;

    // Use this for initialization
    void Start () {
        downloadUpdate.onClick.AddListener(DownloadUpdate);
        noUpdate.onClick.AddListener(Hide);
    }
	
    //show screen
	public void Show(string text, string link, bool forceUpdate) {
        Time.timeScale = 0;
        gameObject.SetActive(true);
        noUpdate.gameObject.SetActive(!forceUpdate);
        updateText.text = text;
        linkDownload = link;
    }

    //button when download update
    public void DownloadUpdate()
    {
        Application.OpenURL(linkDownload);
    }

    public void Hide()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }
}
