using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening;

/// <summary>
/// Floating "+N" popup. It rises for 0.5 seconds, fades in over 0.2 seconds, then after an extra
/// 0.8 second hold fades out over 0.5 seconds and turns itself off.
/// </summary>
public class TG_CoinChallengeBonus : MonoBehaviour
{
    public Text text;                           // The text that shows the value.
    public Image image;                         // Background for text.
    public Image star;                          // Star beside the text.

    // Method to appear text in place with value.
    public void Appear(Vector3 startPos, float yPosOffset, int value)
    {
        gameObject.SetActive(true);
        
        // Kill all the image and text animationss.
        text.DOKill(false);
        // Killing the old tweens lets the popup be reused in the middle of an animation without an
        // old fade-out turning it off.
        image.DOKill(false);
        star.DOKill(false);
        transform.DOKill(false);

        // Set the value.
        text.text = "+" + value;

        // Set the position to the starting position.
        transform.position = startPos;

        // Set the end position.
        Vector3 endPos = startPos;
        endPos.y += yPosOffset;

        // Set the alpha to 0 because just appear image and text end as well as the star.
        Color color = text.color;
        color.a = 0f;
        text.color = color;

        color = image.color;
        color.a = 0f;
        image.color = color;

        color = star.color;
        color.a = 0f;
        star.color = color;

        // Animate the move up and fade to 0.
        transform.DOMove(endPos, 0.5f).OnComplete(FadeOut);

        // Applies the image and text animation to fade it to 1.
        text.DOFade(1f, 0.2f);
        image.DOFade(1f, 0.2f);
        star.DOFade(1f, 0.2f);
    }

    // Method to fade out the star, text and image.
    void FadeOut()
    {
        // Animation of fading to disappear.
        text.DOFade(0f, 0.5f).SetDelay(0.8f);
        star.DOFade(0f, 0.5f).SetDelay(0.8f);
        // Only the image's fade disables the object. All three fades share one timing, so they end
        // together.
        image.DOFade(0f, 0.5f).SetDelay(0.8f).OnComplete(DisableGameObject);
    }

    // Method to disable the game object.
    void DisableGameObject()
    {
        gameObject.SetActive(false);
    }
}
