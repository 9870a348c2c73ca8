using UnityEngine;

/// <summary>
/// An enemy with a barrel in front of it (on its left). Once the leader is within
/// enemyBarrelDistToPlayerBeforeShooting, it pushes the barrel toward the runners at pushSpeed.
/// </summary>
public class TG_EnemyPushBarrel : TG_EnemyController
{
    public GameObject barrelPrefab;
    public GameObject barrel;
    public float barrelOffsetX = -2f;
    public float pushSpeed = 10f;

    private bool pushed;

    /// <summary>
    /// Takes a barrel from the pool, or makes one, named as the prefab so that it pools under that name.
    /// </summary>
    public void CreateBarrel()
    {
        barrel = TG_ObjectPooler.instance.GetGameObject(barrelPrefab.name);
        if (barrel == null)
        {
            barrel = Instantiate(barrelPrefab);
        }
        barrel.name = barrelPrefab.name;
    }

    /// <summary>
    /// Called once the enemy stands in place: a new barrel is put in front of it, at rest.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        pushed = false;
        CreateBarrel();
        barrel.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
        barrel.transform.position = transform.position + new Vector3(barrelOffsetX, 0, 0);
        barrel.GetComponent<Rigidbody>().velocity = new Vector3();
        barrel.GetComponent<TG_BarrelRigidBody>().canHit = true;
    }

    protected override void Update()
    {
        GameObject leader = TG_PlayerManager.instance.mainPlayer;
        if (!pushed && leader != null
            && transform.position.x - leader.transform.position.x <= TG_StaticVars.instance.enemyBarrelDistToPlayerBeforeShooting)
        {
            pushed = true;
            barrel.GetComponent<Rigidbody>().velocity = new Vector3(-pushSpeed, 0, 0);
        }
        base.Update();
    }
}
