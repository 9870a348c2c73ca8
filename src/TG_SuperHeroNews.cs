/*
 * Shows a news popup chosen by the device language. GetNews maps Application.systemLanguage to a
 * NewsData key, and DoGetNews shows a dark overlay, then uses the entry's sprite or downloads its
 * image. DoShowPanel then animates the overlay, background and close button in with DOTween.
 * Closing reverses the animation, opens the daily reward screen when gameData.dailyRewardTime is
 * 0, and deactivates the object.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TG_SuperHeroNews : MonoBehaviour
{
    [System.Serializable]
    public struct NewsData
    {
        /// <summary>
        /// Must match a key that GetNews passes ("English", "Indonesian", "Thai", "Vietnamese",
        /// "Chinese") exactly, because the lookup compares with ==.
        /// </summary>
        public string language;
        public string newsUrl;
        public Sprite newsSprite;

    }

    [Header("News Setting")]
    [SerializeField]
    private NewsData[] newsData;

    [Header("UI Reference")]
    [SerializeField]
    private Image whiteImage;

    [SerializeField]
    private Image bgImage;

    [SerializeField]
    private Image contentImage;

    [SerializeField]
    private Button closeButton;
    
    [Header("UI Animation Setting")]
    [SerializeField]
    private float fadeDuration;

    private void Awake()
    {
        // Wired once, so each press plays the click sound and starts the close animation.
        closeButton.onClick.AddListener(ClosePanel);
    }

    public void ShowPanel()
    {
    }

    public void ClosePanel()
    {
        TG_SoundManager.instance.PlayClickSound();
        StartCoroutine(DoClosePanel());
    }

    private NewsData GetNewsDataByName(string name)
    {
        for (int i = 0;i<newsData.Length;i++)
        {
            if(newsData[i].language == name)
            {
                return newsData[i];
            }
        }

        // Falls back to the first entry when no language matches, so newsData needs at least one
        // element.
        return newsData[0];
    }

    private void GetNews()
    {
        SystemLanguage language = Application.systemLanguage;
        switch (language)
        {
            case SystemLanguage.English:
                StartCoroutine(DoGetNews("English"));
                break;
            case SystemLanguage.Indonesian:
                StartCoroutine(DoGetNews("Indonesian"));
                break;
            case SystemLanguage.Thai:
                StartCoroutine(DoGetNews("Thai"));
                break;
            case SystemLanguage.Vietnamese:
                StartCoroutine(DoGetNews("Vietnamese"));
                break;
            // All three Chinese variants share one entry, and any unlisted language falls back to
            // English.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                StartCoroutine(DoGetNews("Chinese"));
                break;
            default:
                StartCoroutine(DoGetNews("English"));
                break;
        }
    }

    IEnumerator DoGetNews(string countryName)
    {
        yield return new WaitForEndOfFrame();

        // The overlay is dimmed to 90% black while the image loads. DoShowPanel later resets it to
        // transparent white.
        whiteImage.color = new Color(0, 0, 0, 0.9f);
        whiteImage.gameObject.SetActive(true);

        // Each call scans newsData again and returns the same entry.
        var url = GetNewsDataByName(countryName).newsUrl;
        var image = GetNewsDataByName(countryName).newsSprite;
        yield return null;

        // A preset sprite wins. The URL is downloaded only when no sprite is assigned.
        if (image == null)
        {
            if (url != null)
            {
                WWW www = new WWW(url);
                yield return www;
                if (www.error != null || www.texture == null)
                {
                    Debug.LogWarning("can't get image");
                    // On a failed download the whole popup is deactivated, overlay included.
                    gameObject.SetActive(false);
                }
                else
                {
                    Texture2D texture = www.texture;
                    // The sprite covers the whole texture, with a centred pivot.
                    image = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    contentImage.sprite = image;

                    RectTransform imageRect = contentImage.gameObject.GetComponent<RectTransform>();
                    // These anchors and offsets stretch the image to fill its parent, inset by 10
                    // units on every side.
                    imageRect.anchorMax = Vector2.one;
                    imageRect.anchorMin = Vector2.zero;
                    imageRect.pivot = new Vector2(0.5f, 0.5f);
                    imageRect.offsetMax = new Vector2(-10,-10);
                    imageRect.offsetMin = new Vector2(10, 10);

                    yield return null;

                    StartCoroutine(DoShowPanel());

                }
            }
        }
        else
        {
            contentImage.sprite = image;
            StartCoroutine(DoShowPanel());
        }
    }

    IEnumerator DoShowPanel()
    {
        //1. reset everythings
        whiteImage.gameObject.SetActive(false);
        // Starting state: the overlay is transparent, the background is scaled to 0 and the close
        // button sits at y -200, all hidden for one frame.
        whiteImage.color = new Color(1, 1, 1, 0);

        bgImage.gameObject.SetActive(false);
        bgImage.transform.localScale = Vector3.zero;

        closeButton.gameObject.SetActive(false);
        closeButton.transform.localPosition = new Vector3(closeButton.transform.localPosition.x, -200f, closeButton.transform.localPosition.z);

        yield return null;

        whiteImage.gameObject.SetActive(true);

        // This fade is not yielded, so the fade to 50% runs while the background scales up.
        whiteImage.DOFade(0.5f, fadeDuration).WaitForCompletion();


        bgImage.gameObject.SetActive(true);

        // OutBack overshoots slightly before settling at scale 1.
        yield return bgImage.transform.DOScale(1f, fadeDuration).SetEase(Ease.OutBack).WaitForCompletion();

        closeButton.gameObject.SetActive(true);
        // The button stays unclickable until it reaches y 10, so closing cannot start
        // mid-animation.
        closeButton.interactable = false;

        yield return closeButton.GetComponent<RectTransform>().DOAnchorPosY(10f, fadeDuration).SetEase(Ease.OutQuart).WaitForCompletion();

        closeButton.interactable = true;

    }

    IEnumerator DoClosePanel()
    {
       
        //1. reset everythings

        closeButton.gameObject.SetActive(false);
        // The close button is already hidden, so it cannot be pressed twice. The background
        // shrinks with InBack, then the overlay fades out.
        yield return bgImage.transform.DOScale(0f, fadeDuration).SetEase(Ease.InBack).WaitForCompletion();

        bgImage.gameObject.SetActive(false);

        yield return whiteImage.DOFade(0f, fadeDuration).WaitForCompletion();

        whiteImage.gameObject.SetActive(false);
        yield return null;

        // The daily reward screen opens only when dailyRewardTime is 0.
        if(TG_DataFunction.instance.gameData.dailyRewardTime == 0)
        {
            TG_StaticVars.instance.dailyRewardScreen.gameObject.SetActive(true);
            TG_StaticVars.instance.dailyRewardScreen.Show(false);
        }

        yield return null;
        // Deactivating stops the coroutines on this object, so it must come last.
        gameObject.SetActive(false);
    }
}
