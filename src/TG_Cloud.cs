/*
 * Slides its object left along world X at a constant speed per second, scaled by frame time each
 * frame.
 */
using UnityEngine;

public class TG_Cloud : MonoBehaviour {

    public float speed;

    private Transform myTransform;

    void Awake()
    {
        myTransform = transform;
    }
    // Update is called once per frame
    void Update () {
        Vector3 pos = myTransform.position;
        pos.x -= speed * Time.deltaTime;
        myTransform.position = pos;
	}
}
