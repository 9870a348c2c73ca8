/*
 * A pooled obstacle that stays pinned in place until it is hit or leaves the view. GotHit frees
 * part of its rotation, launches it with random velocity and spin, spawns hit effects and marks it
 * dead. CheckDying returns it to the pool after deadAfterXSec seconds, restoring its rotation and
 * constraints. Callers set canHit to false after GotHit so one obstacle reacts once; Reset
 * restores it for reuse.
 */
using UnityEngine;
using DG.Tweening;
using ArabicSupport;
using UnityEngine.Advertisements;

public class TG_ObstacleController : MonoBehaviour
{
    public float hSpeed;
    public float hSpeedMax;
    public float hAccelerateSpeed;
    public float vSpeed;

    public bool grounded;
    public float groundDetectRadius;
    public LayerMask groundMask;

    public int jumpMaxNum = 2;

    Rigidbody rigidBody;

    public bool dead;
    float deadCounter;
    float initCounter;
    public float deadAfterXSec = 2;

    public GameObject fxHitPrefab;
    public Transform fxHitPos;

    public GameObject blobProjector;

    public bool canHit = true;

	void Start ()
    {
        canHit = true;
        rigidBody = GetComponent<Rigidbody>();
	}
	
	void Update ()
    {
        // The viewport check runs before CheckDying. An obstacle that leaves the view starts with
        // its counter already full, so it is pooled in the same frame.
        CheckOutsideViewPort ();
        CheckDying();

        // Velocity is left alone for the first second after Start. After that, a live obstacle has
        // its velocity zeroed every frame so contacts cannot push it. Reset starts that grace
        // second again for a reused obstacle.
        if (initCounter > 1)
        {
            if (!dead)
                rigidBody.velocity = new Vector3();
        }
        else
            initCounter += Time.deltaTime;
    }

    public void Reset()
    {
        if (blobProjector != null)
        {
            blobProjector.SetActive(true);
        }
        canHit = true;
        initCounter = 0;
    }

    void CheckOutsideViewPort()
    {
        if (!dead)
        {
            Camera cam = Camera.main;
            Vector3 viewportPos = cam.WorldToViewportPoint(transform.position);
            // Only the left and bottom edges count, each with a 0.2 viewport margin. Obstacles
            // ahead on the right or above are kept.
            if (viewportPos.x < -0.2f || viewportPos.y < -0.2f)
            {
                dead = true;
                deadCounter = deadAfterXSec;
            }
        }
    }

    void CheckDying()
    {
        if (dead)
        {
            deadCounter += Time.deltaTime;

            if (deadCounter >= deadAfterXSec)
            {
                dead = false;

                deadCounter = 0;
                SetDead(false);

                // Rotation and the full rotation freeze are restored before pooling, so a reused
                // obstacle starts upright.
                rigidBody.rotation = Quaternion.identity;
                rigidBody.constraints = RigidbodyConstraints.FreezeRotation;

                TG_ObjectPooler.instance.SaveGameObject(gameObject);
            }
        }
    }

    void SetDead(bool isDead)
    {
        dead = isDead;
    }

    public void GotHit()
    {
        if (blobProjector != null)
        {
            blobProjector.SetActive(false);
        }

        // With X and Y rotation frozen, only the z part of the torque below actually turns the
        // body.
        rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

        Vector3 dir = new Vector3();
        // The int overload of Random.Range is used here: x is 5–9, y is 20–29 and z is -10 to 9.
        dir.x = Random.Range(5, 10);
        dir.y = Random.Range(20, 30);
        dir.z = Random.Range(-10, 10);
        // A z of -1, 0 or 1 is replaced by ±8, so the obstacle always flies clearly sideways.
        if (dir.z >= -1 && dir.z <= 1)
        {
            int r = Random.Range(0, 2);
            if (r == 0)
            {
                dir.z = 8;
            }
            else
            {
                dir.z = -8;
            }
        }
        rigidBody.velocity = dir;

        Vector3 rot = new Vector3();
        rot.x = Random.Range(-1000f, 1000f);
        rot.y = Random.Range(-1000f, 1000f);
        rot.z = Random.Range(-1000f, 1000f);
        rigidBody.AddTorque(rot, ForceMode.Impulse);

        SetDead(true);

        // A new hit effect is instantiated on every hit, named after its prefab.
        GameObject fxHitGO = Instantiate(fxHitPrefab, fxHitPos.position, Quaternion.identity) as GameObject;
        fxHitGO.name = fxHitPrefab.name;

        TG_StaticVars.instance.PlayCrashParticleSystem(fxHitPos.position);
    }
}
