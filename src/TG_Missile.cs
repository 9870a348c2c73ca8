/*
 * A pooled missile that is driven left at a fixed speed every frame. It returns to the pool once
 * it passes the left or bottom of the camera view. GotHit turns it into a tumbling physics body
 * with random velocity and torque, spawns hit effects, and sends it back to the pool.
 */
using UnityEngine;

public class TG_Missile : MonoBehaviour
{
    public float speed = 20f;

    public GameObject fxHitPrefab;
    public Transform fxHitPos;
    Rigidbody rigidBody;

    public bool canHit = true;

    Camera cam;

    void Awake()
    {
        if(cam == null)
        {
            cam = Camera.main;
        }
    }

    void Update()
    {
        if (rigidBody == null)
        {
            rigidBody = GetComponent<Rigidbody>();
        }

        // Velocity is overwritten every frame, so the missile keeps a steady -speed along x
        // whatever forces act on it.
        rigidBody.velocity = new Vector3(-speed, 0, 0);

        CheckOutsideViewPort();
    }

    /// <summary>
    /// Undoes GotHit for a reused missile by making it hittable again and turning gravity off.
    /// </summary>
    public void Reset()
    {
        canHit = true;
        if (rigidBody == null)
        {
            rigidBody = GetComponent<Rigidbody>();
        }

        rigidBody.useGravity = false;
    }

    void CheckOutsideViewPort()
    {
        var pos = cam.WorldToViewportPoint(transform.position);

        // Allows a margin of 0.2 viewport units past the left or bottom edge; the top and right
        // edges are not checked.
        if (pos.x < -0.2
            || pos.y < -0.2)
        {
            TG_ObjectPooler.instance.SaveGameObject(gameObject);
        }
    }

    public void GotHit()
    {
        rigidBody.useGravity = true;

        var forceVector = new Vector3();
        // These are integer Random.Range calls, whose upper bound is excluded, so x is 5–9, y is
        // 20–29 and z is -10–9.
        forceVector.x = Random.Range(5, 10);
        forceVector.y = Random.Range(20, 30);
        forceVector.z = Random.Range(-10, 10);
        // A z of -1, 0 or 1 becomes ±8, so the knocked-away missile always moves clearly sideways.
        if(forceVector.z >=-1 && forceVector.z <= 1)
        {
            if(Random.Range(0,2) == 0)
            {
                forceVector.z = 8;
            }
            else
            {
                forceVector.z = -8;
            }
        }

        rigidBody.velocity = forceVector;

        var torque = new Vector3();
        torque.x = Random.Range(-1000f, 1000f);
        torque.y = Random.Range(-1000f, 1000f);
        torque.z = Random.Range(-1000f, 1000f);
        rigidBody.AddTorque(torque, ForceMode.Impulse);

        GameObject theFXHit = Instantiate(fxHitPrefab, fxHitPos.position, Quaternion.identity) as GameObject;
        theFXHit.name = fxHitPrefab.name;

        TG_StaticVars.instance.PlayBoomParticleSystem(fxHitPos.position);

        TG_ObjectPooler.instance.SaveGameObject(gameObject);
    }
}
