/*
 * A board in the level that removes itself from TG_StaticVars.papans and then destroys itself once
 * it passes the left or bottom of the camera view. The removal keeps destroyed boards out of that
 * list.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_Papan : MonoBehaviour
{
    public Text playerName;
    public Text distance;
    public Image image;
    public float realDistance;
    public bool placedPos;
    public bool passed;

    private Camera cam;

    void Awake()
    {
        if(cam == null)
        {
            cam = Camera.main;
        }
    }

    void Update()
    {
        var viewportPos = cam.WorldToViewportPoint(transform.position);
        // Uses the same 0.2 viewport margin as the missile; the top and right edges are not
        // checked.
        if (viewportPos.x < -0.2 || viewportPos.y < -0.2)
        {
            TG_StaticVars.instance.papans.Remove(gameObject.GetComponent<TG_Papan>());
            Destroy(gameObject);
        }
    }
}
