using UnityEngine;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening;

/// <summary>
/// Four bats circle a point offsetY above this object, while short-lived bats fly out to the upper
/// left and go back into a pool of reusable objects.
/// </summary>
public class TG_BatTrail : MonoBehaviour
{
    public GameObject bat;                              // Bat gameobject.
    public List<GameObject> bats;                       // All created bats.
    public List<GameObject> batsUsed;                   // All used bats.
    private float intervalCounter;                      // Counter for created bats.

    public List<GameObject> surroundingBats;     // Bats that surrounde player.

    public float dist = 3f;                             // The distance of the bat from player.
    public float speedMin = 3, speedMax = 5;            // Min and Max speed of the bat that fly out.
    public float speedSurrBat = 4f;                     // Speed for the surrounde bat to fly.
    public float offsetY = 2f;                          // The offset for y position for the surrounde bat.
    public float interval = 0.1f;                       // The interval to create another bat that fly out.
    public float lifetime = 2f;                         // The lifetime of the bat.

    // Use this for initialization.
    void Start()
    {
        // Initialize arrays.
        bats = new List<GameObject>();
        batsUsed = new List<GameObject>();
        surroundingBats = new List<GameObject>();

        // Create surrounde bats.
        GameObject b = Instantiate(bat);
        Vector3 pos = transform.position;
        pos.y += offsetY;
        pos.x += dist;
        b.transform.position = pos;
        b.transform.SetParent(transform);
        surroundingBats.Add(b);
        b.GetComponent<SpriteRenderer>().sortingOrder = 2;

        b = Instantiate(bat);
        pos = transform.position;
        pos.y += offsetY;
        pos.x -= dist;
        b.transform.position = pos;
        b.transform.SetParent(transform);
        surroundingBats.Add(b);
        b.GetComponent<SpriteRenderer>().sortingOrder = 2;

        b = Instantiate(bat);
        pos = transform.position;
        pos.y += offsetY;
        pos.y += dist;
        b.transform.position = pos;
        b.transform.SetParent(transform);
        surroundingBats.Add(b);
        b.GetComponent<SpriteRenderer>().sortingOrder = 2;

        b = Instantiate(bat);
        pos = transform.position;
        pos.y += offsetY;
        pos.y -= dist;
        b.transform.position = pos;
        b.transform.SetParent(transform);
        surroundingBats.Add(b);
        b.GetComponent<SpriteRenderer>().sortingOrder = 2;
    }

    /// <summary>
    /// Pooled and active bats are parented to ObjectParent and not to this object, so they must be
    /// destroyed here by hand.
    /// </summary>
    void OnDestroy()
    {
        // Destroy the used bats.
        while (batsUsed.Count > 0)
        {
            GameObject b = batsUsed[0];
            batsUsed.RemoveAt(0);
            Destroy(b);
        }

        // Destroy the rest used bats.
        while (bats.Count > 0)
        {
            GameObject b = bats[0];
            bats.RemoveAt(0);
            Destroy(b);
        }
    }

    // Game runs in its own step.
    void Update()
    {
        // Update the surrounde bats.
        UpdateSurroundingBats();

        // Update the flying out bats.
        UpdateBats();

        // Create the bat over time.
        intervalCounter += Time.deltaTime;
        // Makes at most one bat per frame, and the leftover time is dropped. At the default 0.1
        // seconds and 30 frames per second, a bat appears about every fourth frame.
        if (intervalCounter >= interval)
        {
            CreateBat();
            intervalCounter = 0f;
        }
    }

    // Update the surrounde bats.
    void UpdateSurroundingBats()
    {
        int len = surroundingBats.Count;
        // The angle in RotateAround is in degrees, so the default 4 is 4 degrees per second, a
        // full circle every 90 seconds.
        for (int a = len - 1; a >= 0; a--)
        {
            Transform trans = surroundingBats[a].transform;
            Vector3 target = transform.position;
            target.y += offsetY;
            trans.RotateAround(target, Vector3.forward, speedSurrBat * Time.deltaTime);
            // Resets the spin that RotateAround adds, so the sprites stay upright while orbiting.
            trans.rotation = Quaternion.identity;
        }
    }

    // Create bat.
    void CreateBat()
    {
        // Create a new bat but if theres used bat never used,
        // better use the spare used bat.
        GameObject b;
        if (batsUsed.Count > 0)
        {
            b = batsUsed[0];
            batsUsed.RemoveAt(0);
            b.SetActive(true);
        }
        else
        {
            // New bats are mirrored on X once. Pooled bats already carry that flip, so it is not
            // applied a second time.
            b = Instantiate(bat);
            Vector3 sc = b.transform.localScale;
            sc.x *= -1f;
            b.transform.localScale = sc;
        }
        TG_Bat script = b.GetComponent<TG_Bat>();

        // Set random the bat fly direction and speed.
        script.speed = Random.Range(speedMin, speedMax);
        script.lifetime = lifetime;
        // X is in -1..0 and Y in 0..1, so after normalizing, bats always head up and to the left.
        script.direction = new Vector3(Random.Range(-1f, 0f), Random.Range(0f, 1f), 0f).normalized;

        // Set bat position to the player.
        b.transform.position = transform.position;

        // Set bat parent.
        b.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform);

        // Add the bat to one list.
        bats.Add(b);
    }

    // Update the flying out bats.
    void UpdateBats()
    {
        // Move the bat to the direction of the bat.
        int len = bats.Count;
        // Loops backwards so that RemoveAt(i) does not skip the next bat.
        for (int i = len - 1; i >= 0; i--)
        {
            GameObject b = bats[i];
            TG_Bat script = b.GetComponent<TG_Bat>();
            b.transform.position = b.transform.position + (script.direction * script.speed * Time.deltaTime);

            // Reduce the bat lifetime.
            script.lifetime -= Time.deltaTime;

            // If time out, disable it and put in saving list.
            if (script.lifetime < 0f)
            {
                b.SetActive(false);
                bats.RemoveAt(i);
                batsUsed.Add(b);
            }
        }
    }
}
