using UnityEngine;

/// <summary>
/// On the headquarters camera. TG_HqScreenCanvas switches it off while a building's panel is open
/// and on again after; nothing else reads it. While a finger moves on the screen, the camera
/// follows it: it moves the same way, speed world units for each pixel.
/// </summary>
public class TG_CameraFollowCursor : MonoBehaviour
{
	public float speed = 0.02f;

	private void Update()
	{
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			transform.position += (Vector3)Input.GetTouch(0).deltaPosition * speed;
		}
	}
}
