using UnityEngine;

/// <summary>
/// A group of coins laid out together, added at run time to an empty parent. Its coins go back to the
/// pool one by one (taken, or left behind); once none is left, the group removes itself.
/// </summary>
public class TG_CoinsController : MonoBehaviour
{
    void Update()
    {
        if (transform.childCount == 0)
        {
            Destroy(gameObject);
        }
    }
}
