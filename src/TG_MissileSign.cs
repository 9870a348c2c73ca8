/*
 * Each frame while the player is alive, pins this warning sign at 95% of the screen width, level
 * with the player on screen and 2 units closer to the camera.
 */
using UnityEngine;
using DG.Tweening;

public class TG_MissileSign : MonoBehaviour
{
    Camera cam;

    void Start ()
    {
        if (cam == null)
	    {
            cam = Camera.main;
	    }
    }

    void Update ()
    {
        if (TG_PlayerManager.instance.mainCharControl != null)
        {
            if (!TG_PlayerManager.instance.mainCharControl.dead)
            {
				Vector3 playerViewportPos = cam.WorldToViewportPoint(TG_PlayerManager.instance.mainCharControl.transform.position);
				Vector3 signPos = cam.ViewportToWorldPoint(new Vector3(0.95f, playerViewportPos.y, playerViewportPos.z - 2));
				transform.position = signPos;
            }
        }
    }
}
