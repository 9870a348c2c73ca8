using UnityEngine;

/// <summary>
/// A barrel pushed by a TG_EnemyPushBarrel. A hit (a runner or a bullet) breaks it with a crash and
/// sends it back to the pool; a barrel left behind the view goes back to the pool too.
/// </summary>
public class TG_BarrelRigidBody : MonoBehaviour
{
    public bool canHit = true;

    void Update()
    {
        if (Camera.main.WorldToViewportPoint(transform.position).x < -0.2f)
        {
            TG_ObjectPooler.instance.SaveGameObject(gameObject);
        }
    }

    public void GotHit()
    {
        TG_StaticVars.instance.PlayCrashParticleSystem(transform.position);
        TG_ObjectPooler.instance.SaveGameObject(gameObject);
    }
}
