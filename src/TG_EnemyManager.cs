using System.Collections.Generic;
using UnityEngine;

public class TG_EnemyManager : MonoBehaviour
{
    public static TG_EnemyManager instance;

    public List<GameObject> enemyPrefabs;
    public List<GameObject> enemyBarrelPrefabs;

    /// <summary>
    /// Per-roof enemy count. TG_EnemyCreator.CreateEnemies draws minEnemy up to maxEnemy-1.
    /// </summary>
    public int minEnemy;
    public int maxEnemy;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
    }
}
