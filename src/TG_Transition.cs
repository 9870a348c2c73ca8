/*
 * Covers a scene change with a full-screen image. FadeIn tweens the image to opaque, then stores
 * the scene being left in lastScene, loads the scene named in sceneName, resets timeScale and
 * fades back out before hiding the image. Callers set sceneName and then call FadeIn, and Start
 * runs it once on its own.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TG_Transition : MonoBehaviour {

    public static TG_Transition instance;

    Image image;
    public float fadeDuration;
    public string lastScene;
    public string sceneName;

    void Awake()
    {
        //singleton pattern
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
        image = GetComponent<Image>();
    }

    // Use this for initialization
    void Start () {
        FadeIn();
    }


    //start function fadeIn
    public void FadeIn()
    {
        image.enabled = true;
        // SetUpdate(true) runs the tween on unscaled time, so the fade still completes while a
        // screen has set Time.timeScale to 0.
        image.DOFade(1, fadeDuration).OnComplete(ChangeScene).SetUpdate(true);
    }

    //get the current scene name based on sceneManager 
    string GetCurrentSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    //changeScene
    void ChangeScene()
    {
        lastScene = GetCurrentSceneName();

        LoadScene();

        FadeOut();

        Time.timeScale = 1;
        TG_SoundManager.instance.StopMotorSound();
    }

    //FadeOut
    void FadeOut()
    {
        image.enabled = true;
        image.DOFade(0, fadeDuration).OnComplete(Disable).SetUpdate(true);
    }

    //to hide the image
    void Disable()
    {
        image.enabled = false;
    }

    void LoadScene()
    {
        SceneManager.LoadScene(sceneName);
    }
}
