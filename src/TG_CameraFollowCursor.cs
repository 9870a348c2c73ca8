using UnityEngine;

/// <summary>
/// On the headquarters camera. TG_HqScreenCanvas switches it off while a building's panel is open
/// and on again after; nothing else reads it.
/// </summary>
public class TG_CameraFollowCursor : MonoBehaviour
{
}
