using UnityEngine;

/// <summary>
/// On a pooled effect: StartSaving sends it back to the pool after second seconds of game time.
/// </summary>
public class TG_DestroyAfterSecond : MonoBehaviour
{
    public float second = 1f;

    public void StartSaving()
    {
        Invoke("Save", second);
    }

    void Save()
    {
        TG_ObjectPooler.instance.SaveGameObject(gameObject);
    }
}
