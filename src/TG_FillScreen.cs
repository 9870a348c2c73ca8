using UnityEngine;

/// <summary>
/// Keeps this plane just in front of the camera and sized to fill its view every frame.
/// </summary>
public class TG_FillScreen : MonoBehaviour {

     Camera cam;

	// Use this for initialization
	void Awake () {
	    if (cam == null)
	        cam = Camera.main;
	}
	
	void Update () {
        // Sitting 0.01 past the near clip plane keeps the plane from being clipped away.
        float dist = cam.nearClipPlane + 0.01f;
        transform.position = cam.transform.position + cam.transform.forward * dist;
        transform.LookAt(cam.transform);
        transform.Rotate(90, 0, 0); // Because the plane's front is facing down at start.
        // Visible height at distance d is 2·d·tan(fov/2). The division by 10 allows for a Unity
        // plane mesh being 10 units wide, so at fov 60 and d 0.31 this gives about 0.036, and x is
        // widened by the aspect ratio.
        float width = Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad * 0.5f) * dist * 2 / 10;
        transform.localScale = new Vector3(width * cam.aspect, 1, width);
    }
}
