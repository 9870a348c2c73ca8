/*
 * A pooled projectile that moves along world +x every frame. It returns itself to the object pool
 * after covering range units or on any collision. For each contact point it picks the handler by
 * the collider's tag and calls GotHit once. Clearing canHit afterwards keeps further contacts or
 * bullets from hitting the same target again. Example: Shoot(20) with range 10 travels 0.5 s
 * before being pooled.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_Bullet : MonoBehaviour
{
    public bool moving;
    /// <summary>
    /// Distance covered since the last Reset. Reset clears it so a reused bullet gets its full
    /// range again.
    /// </summary>
    float rangeCounter;

    float speed = 10;
    public float range = 10;
	
	public void Reset ()
    {
        moving = false;
        rangeCounter = 0;
    }

    public void Shoot(float speed)
    {
        this.speed = speed;
        moving = true;
    }

    void Update ()
    {
        Vector3 pos = transform.position;
        pos.x += speed * Time.deltaTime;
        // Speed times deltaTime is the distance moved this frame. Accumulating it makes the range
        // check independent of frame rate.
        rangeCounter += speed * Time.deltaTime;
        transform.position = pos;

        if (rangeCounter >= range)
        {
            rangeCounter = 0;
            TG_ObjectPooler.instance.SaveGameObject(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint cp in collision.contacts)
        {
            if (cp.otherCollider.tag == "Enemy")
            {
                // The collider may sit on a child object, so the controller is looked up on the
                // parents.
                TG_EnemyController enem = cp.otherCollider.gameObject.GetComponentInParent<TG_EnemyController>();
                if (enem != null)
                {
                    if (enem.canHit)
                    {
                        enem.GotHit();
                        enem.canHit = false;
                        TG_SoundManager.instance.PlayPunchSound();
                    }
                }
            }
            else if (cp.otherCollider.tag == "Obstacle")
            {
                TG_ObstacleController obs = cp.otherCollider.gameObject.GetComponentInParent<TG_ObstacleController>();
                {
                    if (obs.canHit)
                    {
                        obs.GotHit();
                        obs.canHit = false;
                        TG_SoundManager.instance.PlayHitObstacleSound();
                    }
                }
            }
            else if (cp.otherCollider.tag == "Barrel")
            {
                TG_BarrelRigidBody barel = cp.otherCollider.gameObject.GetComponentInParent<TG_BarrelRigidBody>();
                if (barel.canHit)
                {
                    barel.GotHit();
                    barel.canHit = false;
                    TG_SoundManager.instance.PlayHitObstacleSound();
                }
            }
            else if (cp.otherCollider.tag == "Missile")
            {
                // Missiles are looked up on the collider's own object, not its parents.
                TG_Missile mis = cp.otherCollider.gameObject.GetComponent<TG_Missile>();
                if (mis.canHit)
                {
                    mis.GotHit();
                    mis.canHit = false;
                    TG_SoundManager.instance.PlayHitObstacleSound();
                }
            }
        }

        // The bullet is pooled after any collision, whatever the tag or hit result.
        TG_ObjectPooler.instance.SaveGameObject (gameObject);
    }
}
