/*
 * Keeps this object at the character's x and z, facing straight down, with a height that mirrors
 * the character's height above the ground found by a downward raycast; Init records the base
 * height first.
 */
using UnityEngine;

public class TG_BlobProjector : MonoBehaviour
{
    public Transform character;
    public LayerMask groundLayer;

    public float initialY;
    public float characterHeight = 5f;

    private float groundHeight;

    // Use this for initialization
    void Start()
    {

    }

    public void Init()
    {
        initialY = transform.position.y;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        Vector3 pos = transform.position;
        // Uses the ground height from the previous frame's raycast; e.g. ground 0, initialY 10,
        // character y 3 gives 7, so the object sinks as the character rises.
        pos.y = groundHeight + initialY - (character.position.y - groundHeight);

        RaycastHit hit;
        if (Physics.Raycast(character.position + new Vector3(0, characterHeight, 0), -Vector3.up, out hit, float.PositiveInfinity, groundLayer))
        {
            groundHeight = hit.point.y;
        }

        transform.rotation = Quaternion.LookRotation(Vector3.down);
        pos.x = character.position.x;
        pos.z = character.position.z;
        transform.position = pos;
    }
}
