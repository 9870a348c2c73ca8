using UnityEngine;

/// <summary>
/// One bat flying out of a TG_BatTrail. The trail moves it along direction at speed and counts its
/// lifetime down.
/// </summary>
public class TG_Bat : MonoBehaviour
{
    public float speed;
    public float lifetime;
    public Vector3 direction;
}
