/*
 * A drone gun carried by a character. While that character is leader, it fires a pooled bullet
 * every shootDelay seconds. Show and Hide play puff and boom effects at its position around
 * activation. Each shot takes a bullet from the pool or a new clone, resets it, places it 0.45
 * below the muzzle and fires it along +x at bulletSpeed. It then triggers the drone's shoot
 * animation and sound.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_ShootDrone : MonoBehaviour
{
    public GameObject prefabBullet;
    public Transform bulletOut;

    public Animator drone;

    float shootCounter;
    public float bulletSpeed = 20.0f;
    public float shootDelay = 0.1f;

    public TG_CharacterController charControl;

	void Start ()
    {
        
    }

    public void Show()
    {
        TG_StaticVars.instance.PlayPuffParticleSystem(transform.position);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        TG_StaticVars.instance.PlayBoomParticleSystem(transform.position);
        gameObject.SetActive(false);
    }
	
	void Update ()
    {
        if (charControl != null)
        {
            if (charControl.leader)
            {
                shootCounter += Time.deltaTime;

                // The counter resets to 0 rather than subtracting shootDelay, so time past the
                // delay is dropped. With a 0.1 s delay there is at most one shot per frame, about
                // 10 per second.
                if (shootCounter >= shootDelay)
                {
                    Shoot();
                    shootCounter = 0;
                }
            }
        }
	}

    void Shoot()
    {
        GameObject bulletGO = TG_ObjectPooler.instance.GetGameObject(prefabBullet.name);
        if (bulletGO == null)
        {
            bulletGO = Instantiate(prefabBullet);
        }

        TG_Bullet bullet = bulletGO.GetComponent<TG_Bullet>();
        // Reset clears the range counter before firing, so a reused bullet flies its full range.
        bullet.Reset();

        bulletGO.name = prefabBullet.name;
        bulletGO.transform.rotation = Quaternion.identity;

        Vector3 pos = bulletOut.position;
        pos.y -= 0.45f;
        bulletGO.transform.position = pos;
        
        bullet.Shoot(bulletSpeed);

        drone.SetTrigger("shoot");

        TG_SoundManager.instance.PlayDroneShootSound();
    }
}
