/*
 * Leaves fading copies of a sprite behind a moving object. Every repeatEvery seconds a copy of the
 * current sprite is placed at rootTransform. Each frame every copy loses alphaDecrement alpha per
 * second until it is deactivated and kept for reuse. Starting at alpha 0.8 with the default
 * decrement of 0.8, a copy lasts about one second, so about five are visible at the 0.2 second
 * spawn rate.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_GhostTrail : MonoBehaviour {

	private List<GameObject> trailParts;
	private List<GameObject> usedTrailParts;
	public float repeatEvery = 0.2f;
	public float repeatEveryCounter;
	public float alphaDecrement = 0.8f;
	public SpriteRenderer spriteRenderer;
	public Transform rootTransform;

	// Use this for initialization
	void Start () {
		trailParts = new List<GameObject>();
		usedTrailParts = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {
		repeatEveryCounter += Time.deltaTime;
		if ( repeatEveryCounter >= repeatEvery ) {
			repeatEveryCounter = 0;
			SpawnTrailPart();
		}
	
		int totalParts = trailParts.Count;
		// Walks backward because DestroyTrail removes the current entry from trailParts.
		for ( var i = totalParts-1; i>=0; i--) {
			GameObject obj = trailParts[i];
			SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
			Color color = sr.color;
			color.a -= alphaDecrement * Time.deltaTime;
			sr.color = color;
			if ( color.a <= 0 ) {
                
				DestroyTrail(obj);
			}
		}
	}
	
	private void SpawnTrailPart()
    {
        GameObject trailPart;
        SpriteRenderer sr;
        // Reused parts keep their earlier parent; only new ones are parented under ObjectParent,
        // keeping their world position.
        if ( usedTrailParts.Count > 0 ) {
			trailPart = usedTrailParts[0];
			usedTrailParts.RemoveAt(0);
			trailPart.SetActive(true);
			sr = trailPart.GetComponent<SpriteRenderer>();
			Color color = sr.color;
			color.a = 0.8f;
			sr.color = color;
		}
		else {
			trailPart = new GameObject();
			trailPart.name="ShadowTrail";
			sr = trailPart.AddComponent<SpriteRenderer>();
			Color color = sr.color;
			color.a = 0.8f;
			sr.color = color;
            trailPart.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);
        }
		
		sr.sprite = spriteRenderer.sprite;
		sr.sortingLayerName = "Ground";
		sr.sortingOrder = 5;
		trailPart.transform.position = rootTransform.position;
		trailPart.transform.localScale= rootTransform.localScale;
		trailParts.Add(trailPart);
	}
	
	private void DestroyTrail(GameObject trailPart)
    {
		trailParts.Remove(trailPart);
		trailPart.SetActive(false);
		usedTrailParts.Add(trailPart);
	}
}
