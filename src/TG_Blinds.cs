/*
 * Fades this object's Image to opaque or to transparent over fadeDuration seconds. FadeOut also
 * disables the Image once it is invisible.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_Blinds : MonoBehaviour
{
    Image image;

    public float fadeDuration;

    void Start()
    {
        image = GetComponent<Image>();
    }

    public void FadeIn()
    {
        // The Image may be requested before Start has run, so it is fetched lazily here.
        if (image == null)
            image = GetComponent<Image>();

        image.enabled = true;
        image.DOFade(1.0f, fadeDuration).OnComplete(fadeInComplete);
    }

    public void fadeInComplete()
    {
        
    }

    public void FadeOut()
    {
        if (image == null)
            image = GetComponent<Image>();

        image.enabled = true;
        image.DOFade(0, fadeDuration).OnComplete(Disable);
    }

    public void Disable()
    {
        image.enabled = false;
    }
}
