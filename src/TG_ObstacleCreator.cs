/*
 * Spawns obstacles for the current theme. InitPooler stores four instances of every obstacle
 * prefab in the object pool ahead of time. CreateObstacles places a random number of them along a
 * building's roof and adds each to that building's obstacles list. During the tutorial, step 2
 * places exactly one obstacle of prefab 0 and records it as obsTutorial. Once obsTutorial is set,
 * tutorial calls place nothing.
 */
using UnityEngine;
using ArabicSupport;
using DG.Tweening;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class TG_ObstacleCreator : MonoBehaviour
{
    TG_Theme theme;

	void Start ()
    {
        theme = TG_ThemeManager.instance.currentTheme;
    }

    public void InitPooler()
    {
        for (int i = 0; i < 4; i++)
        {
            // The theme is re-read each pass and on each CreateObstacles call, so a theme change
            // after Start is picked up.
            theme = TG_ThemeManager.instance.currentTheme;

            int j = 0;
            int count = theme.obstaclePrefabs.Count;
            for (j = 0; j < count; j++)
            {
                var prefab = theme.obstaclePrefabs[j];
                var obstacle = Instantiate(prefab);
                obstacle.name = prefab.name;
                obstacle.GetComponent<TG_ObstacleController>().Reset();
                TG_ObjectPooler.instance.SaveGameObject(obstacle);
            }
        }
    }

    public void CreateObstacles(GameObject roof, GameObject building)
    {
        theme = TG_ThemeManager.instance.currentTheme;
        if (TG_StaticVars.instance.tutorialOn)
        {
            if (TG_StaticVars.instance.obsTutorial != null)
            {
                return;
            }
        }

        TG_Building buildingBehaviour = building.GetComponent<TG_Building>();
        // Int Random.Range excludes maxTotal, so min 2 and max 5 gives 2, 3 or 4 obstacles.
        var total = Random.Range(TG_ObstacleManager.instance.minTotal, TG_ObstacleManager.instance.maxTotal);

        MeshRenderer roofRenderer = roof.GetComponent<MeshRenderer>();
        // The roof's world-space bounds give its edges. Example: roof at x=50, width 40 gives
        // 30..70, and the margins below narrow that to 40..65.
        float left = roof.transform.position.x - roofRenderer.bounds.size.x * 0.5f;
        float right = roof.transform.position.x + roofRenderer.bounds.size.x * 0.5f;
        float ypos = roof.transform.position.y + 1.0f;

        left += 10;
        right -= 5;

        float count = 0;

        if (TG_StaticVars.instance.tutorialOn)
        {
            if (TG_StaticVars.instance.tutorialStep == 2)
            {
                total = 1;
            }
        }

        while (count < total)
        {
            int obsRand = Random.Range(0, theme.obstaclePrefabs.Count);

            if (TG_StaticVars.instance.tutorialOn)
            {
                // In the tutorial every obstacle uses the first prefab.
                obsRand = 0;
            }

            var obsPrefab = theme.obstaclePrefabs[obsRand];
            var objName = obsPrefab.name;

            GameObject item = TG_ObjectPooler.instance.GetGameObject(objName);

            if (item == null)
            {
                item = Instantiate(obsPrefab);
                item.name = objName;
            }

            item.GetComponent<TG_ObstacleController>().Reset();

            item.transform.rotation = Quaternion.identity;
            // Parenting without keeping world position, then zeroing the local position, clears
            // any placement left from the pooled object's last use.
            item.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);

            Vector3 pos = item.transform.localPosition;
            pos.Set(0, 0, 0);
            item.transform.localPosition = pos;

            float objSize = item.GetComponentInChildren<SpriteRenderer>().bounds.size.x;

            // Half the sprite width is kept inside each edge. Example: width 2 on 40..65 places x
            // in 41..64. The world position's z comes from the zeroed vector, so it is 0.
            pos.x = Random.Range(left + objSize * 0.5f, right - objSize * 0.5f);
            pos.y = ypos;
            item.transform.position = pos;

            count++;

            buildingBehaviour.obstacles.Add(item);

            if (TG_StaticVars.instance.tutorialOn)
            {
                if (TG_StaticVars.instance.tutorialStep == 2)
                {
                    if (TG_StaticVars.instance.obsTutorial == null)
                        TG_StaticVars.instance.obsTutorial = item.transform;
                }
            }
        }
    }
}
