using UnityEngine;

public class TG_ThemeManager : MonoBehaviour
{
    public static TG_ThemeManager instance;

    /// <summary>
    /// Read by the ground, background, cloud, foreground and obstacle creators, some of them in
    /// their Start, so the scene fills it before the first Start.
    /// </summary>
    public TG_Theme currentTheme;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
    }

    public void RefreshCurrentTheme(TG_Theme theme)
    {
        currentTheme = theme;
    }
}
