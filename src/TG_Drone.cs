/*
 * Slides a drone in and out. FadeIn snaps its world y to the player's height, records that local
 * position, then moves it to the local origin over 1 s. FadeOut reverses the move and deactivates
 * the object.
 */
using UnityEngine;
using DG.Tweening;

public class TG_Drone : MonoBehaviour
{
    Vector3 localMaxPos;

	void Start ()
    {
        
    }

	void Update ()
    {
	    
	}

    public void FadeIn()
    {
        Vector3 pos = transform.position;
        pos.y = TG_StaticVars.instance.worldHeightAccordingToPlayer;
        transform.position = pos;

        localMaxPos = transform.localPosition;
        transform.DOLocalMove(new Vector3 (), 1.0f);
    }

    public void FadeOut()
    {
        // Returns to the position stored by FadeIn; before any FadeIn that stored position is
        // zero.
        transform.DOLocalMove(localMaxPos, 1.0f).OnComplete(DisableGameObject);
    }

    void DisableGameObject()
    {
        gameObject.SetActive(false);
    }
}
