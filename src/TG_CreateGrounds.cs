using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On TG_StaticVars.GroundParent, with TG_EnemyCreator and TG_ObstacleCreator. Keeps a row of
/// buildings with gaps from the screen's left edge to groundCreateMinDistanceFromPlayer ahead of
/// the player, fills each roof after the first (the tutorial's enemy on the first, after the tap), and sends the buildings that left the screen back
/// to the pool. TG_Updater.grounds holds the live buildings, left to right. A building's object
/// sits at the middle of its roof top, and its pieces are its children.
/// </summary>
public class TG_CreateGrounds : MonoBehaviour
{
    public GameObject player;
    /// <summary>
    /// Room between a roof and the ceiling of the floor built over it.
    /// </summary>
    public float insideBuildingHeight = 10f;

    private TG_EnemyCreator enemyCreator;
    private TG_ObstacleCreator obstacleCreator;
    private TG_Theme theme;
    private int part;
    private int buildingsSinceInside;
    private float insideBuildingAppearsEvery;

    void Start()
    {
        enemyCreator = GetComponent<TG_EnemyCreator>();
        obstacleCreator = GetComponent<TG_ObstacleCreator>();
        enemyCreator.InitPooler();
        obstacleCreator.InitPooler();
        insideBuildingAppearsEvery = Random.Range(TG_StaticVars.instance.insideBuildingAppearsEveryMin, TG_StaticVars.instance.insideBuildingAppearsEveryMax);
    }

    void Update()
    {
        if (player == null)
        {
            return;
        }
        List<GameObject> grounds = TG_Updater.instance.grounds;
        while (grounds.Count == 0 || RightEdge(grounds[grounds.Count - 1]) < player.transform.position.x + TG_StaticVars.instance.groundCreateMinDistanceFromPlayer)
        {
            CreateBuilding(grounds);
        }
        // The tutorial's first lesson (where a tap does not jump yet): its enemy comes with the tap that
        // starts the run, as the run's other spawns do; on the menu it paused the game.
        TG_StaticVars vars = TG_StaticVars.instance;
        if (vars.tutorialOn && vars.tutorialStep == 0 && vars.gameStarted && vars.enemyTutorial == null)
        {
            // On the roof under the leader, half way from the leader to the roof's end, so that it stands ahead.
            GameObject under = grounds.Find(g => RightEdge(g) > player.transform.position.x);
            enemyCreator.CreateEnemies(under.GetComponent<TG_BuildingOrganizer>().roof, under);
            vars.enemyTutorial.position = new Vector3((player.transform.position.x + RightEdge(under)) * 0.5f, vars.enemyTutorial.position.y, 0);
        }
        // A building goes once its right edge has passed the left edge of the view.
        while (grounds.Count > 1 && Camera.main.WorldToViewportPoint(new Vector3(RightEdge(grounds[0]), grounds[0].transform.position.y, 0)).x < 0)
        {
            Recycle(grounds);
        }
    }

    float RightEdge(GameObject building)
    {
        return building.transform.position.x + building.GetComponent<TG_BuildingOrganizer>().roof.GetComponent<MeshRenderer>().bounds.size.x * 0.5f;
    }

    void CreateBuilding(List<GameObject> grounds)
    {
        TG_StaticVars vars = TG_StaticVars.instance;
        theme = TG_ThemeManager.instance.currentTheme;
        part = Random.Range(0, theme.groundPrefabs.Count);
        TG_GroundPrefabs pieces = theme.groundPrefabs[part];
        float length = Random.Range(vars.groundDistanceMin, vars.groundDistanceMax);
        float left = vars.worldMinXAccordingToPlayer;
        float top = vars.groundInitY;
        GameObject last = null;
        if (grounds.Count > 0)
        {
            last = grounds[grounds.Count - 1];
            left = RightEdge(last);
            top = last.transform.position.y;
            // On the menu, before the tap that starts the run, the roofs join flat and stay empty (below):
            // the runner there never falls nor picks anything up, however long the menu waits.
            if (vars.gameStarted)
            {
                left += Random.Range(vars.groundGapRangeMin, vars.groundGapRangeMax);
                // The step goes up or down at random, keeping the roof between groundInitY and
                // groundHeightDiffMax above it.
                float step = Random.Range(vars.groundHeightDiffMin, vars.groundHeightDiffMax);
                if (top + step > vars.groundInitY + vars.groundHeightDiffMax || (Random.Range(0, 2) == 0 && top - step >= vars.groundInitY))
                {
                    step = -step;
                }
                top += step;
                if (top < vars.groundInitY)
                {
                    top = vars.groundInitY;
                }
            }
        }
        // The walls reach down to the line where a fallen character dies.
        float bottom = vars.worldMinYAccordingToPlayer - 10.0f * TG_GameManager.instance.scale;

        string gameObjectName = "Building_" + theme.id;
        GameObject building = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (building == null)
        {
            building = new GameObject();
            building.AddComponent<TG_Building>();
            building.AddComponent<TG_BuildingOrganizer>();
            building.AddComponent<TG_BuildingTopCreator>();
        }
        building.name = gameObjectName;
        building.transform.SetParent(transform, false);

        // Roof first, as in TG_BuildingTopCreator: a whole, odd tile count covering the length,
        // so a floor built over it has the same width.
        GameObject roof = GetPiece(pieces.roof, building);
        roof.transform.localRotation = Quaternion.Euler(90, 0, 0);
        roof.transform.localScale = Vector3.one;
        float count = Mathf.Ceil(length / roof.GetComponent<MeshRenderer>().bounds.size.x);
        if ((count % 2) == 0)
        {
            count++;
        }
        roof.transform.localScale = new Vector3(count, 2, 1);
        roof.transform.localPosition = Vector3.zero;
        float width = roof.GetComponent<MeshRenderer>().bounds.size.x;
        float depth = roof.GetComponent<MeshRenderer>().bounds.size.z;
        building.transform.position = new Vector3(left + width * 0.5f, top, 0);
        building.GetComponent<TG_BuildingOrganizer>().roof = roof;

        float x = building.transform.position.x;
        GameObject frontTop = PlacePiece(pieces.frontTop, building, 0, count, 0, x, top, depth * -0.5f);
        GameObject sideTopLeft = PlacePiece(pieces.sideTopLeft, building, 90, 2, 0, x - width * 0.5f, top, 0);
        PlacePiece(pieces.sideTopRight, building, 270, 2, 0, x + width * 0.5f, top, 0);
        float wallTop = top - frontTop.GetComponent<MeshRenderer>().bounds.size.y;
        PlacePiece(pieces.frontMid, building, 0, count - 1, wallTop - bottom, x + 0.5f, wallTop, depth * -0.5f);
        PlacePiece(pieces.frontLeft, building, 0, 1, wallTop - bottom, x - width * 0.5f + 0.5f, wallTop, depth * -0.5f);
        wallTop = top - sideTopLeft.GetComponent<MeshRenderer>().bounds.size.y;
        PlacePiece(pieces.sideLeft, building, 90, 2, wallTop - bottom, x - width * 0.5f, wallTop, 0);
        PlacePiece(pieces.sideRight, building, 270, 2, wallTop - bottom, x + width * 0.5f, wallTop, 0);

        grounds.Add(building);
        // The first building, where the run starts, and those made on the menu stay empty; the tutorial's
        // enemy comes with the tap (Update).
        if (last == null || !vars.gameStarted)
        {
            return;
        }

        buildingsSinceInside++;
        if (buildingsSinceInside >= insideBuildingAppearsEvery)
        {
            buildingsSinceInside = 0;
            insideBuildingAppearsEvery = Random.Range(vars.insideBuildingAppearsEveryMin, vars.insideBuildingAppearsEveryMax);
            building.GetComponent<TG_BuildingTopCreator>().CreateTopBuilding(theme, building, part, length, top + insideBuildingHeight, last.transform.position);
        }

        // In the tutorial the only enemy is the first lesson's (Update): one made here would take its place.
        if (!vars.tutorialOn)
        {
            enemyCreator.CreateEnemies(roof, building);
        }
        if (TG_Statistic.instance.distanceCurrent >= vars.startSpawningEnemyBarrelAfterDist)
        {
            enemyCreator.CreateEnemyBarrel(roof, building);
        }
        obstacleCreator.CreateObstacles(roof, building);
        CreateCoins(roof, building);
        CreateLetter(roof, building);
    }

    GameObject GetPiece(GameObject prefab, GameObject parent)
    {
        // Pool key as in TG_BuildingTopCreator, so both share the pieces.
        string gameObjectName = prefab.name + "_buildingPart" + part;
        GameObject obj = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (obj == null)
        {
            obj = Instantiate(prefab);
        }
        obj.name = gameObjectName;
        obj.transform.SetParent(parent.transform, false);
        return obj;
    }

    /// <summary>
    /// Turns a piece by yRotation, scales it to xScale tiles and, when height is above 0, to the
    /// whole tile count covering that height, then hangs it with its top edge at topY.
    /// </summary>
    GameObject PlacePiece(GameObject prefab, GameObject parent, float yRotation, float xScale, float height, float x, float topY, float z)
    {
        GameObject obj = GetPiece(prefab, parent);
        obj.transform.localRotation = Quaternion.Euler(0, yRotation, 0);
        obj.transform.localScale = new Vector3(xScale, 1, 1);
        if (height > 0)
        {
            obj.transform.localScale = new Vector3(xScale, Mathf.Ceil(height / obj.GetComponent<MeshRenderer>().bounds.size.y), 1);
        }
        obj.transform.position = new Vector3(x, topY - obj.GetComponent<MeshRenderer>().bounds.size.y * 0.5f, z);
        return obj;
    }

    /// <summary>
    /// Lays a random coin layout, two units over the left half of the roof. A layout's children are markers,
    /// placed in coin widths from its origin: a child named after the second marker prefab becomes
    /// the power-up pickup, every other one a coin.
    /// </summary>
    void CreateCoins(GameObject roof, GameObject building)
    {
        TG_StaticVars vars = TG_StaticVars.instance;
        Transform layout = vars.coinLayoutPrefabs[Random.Range(0, vars.coinLayoutPrefabs.Count)].transform;
        Vector3 origin = roof.transform.position;
        origin.x -= Random.Range(0f, roof.GetComponent<MeshRenderer>().bounds.size.x * 0.5f);
        origin.y += 2f;

        GameObject coinParent = new GameObject();
        coinParent.name = "coinParent";
        coinParent.AddComponent<TG_CoinsController>();
        coinParent.transform.SetParent(vars.ObjectParent.transform, false);
        coinParent.transform.position = origin;

        for (int i = 0; i < layout.childCount; i++)
        {
            Transform marker = layout.GetChild(i);
            bool isPowerup = vars.markerPrefabs.Count > 1 && marker.name.StartsWith(vars.markerPrefabs[1].name);
            GameObject prefab = isPowerup ? vars.powerupPrefab : vars.coinPrefab;
            GameObject item = TG_ObjectPooler.instance.GetGameObject(prefab.name);
            if (item == null)
            {
                item = Instantiate(prefab);
            }
            item.name = prefab.name;
            item.transform.rotation = Quaternion.identity;
            // The pickup goes with the building; coins go with their group.
            item.transform.SetParent(isPowerup ? building.transform : coinParent.transform, false);
            item.transform.position = origin + marker.localPosition * vars.coinSize;
            if (!isPowerup)
            {
                item.GetComponent<TG_Coin>().Reset();
                if (vars.tutorialOn && vars.tutorialStep == 1 && vars.coinTutorial == null)
                {
                    vars.coinTutorial = item.transform;
                }
            }
        }
    }

    /// <summary>
    /// Once the roof is createTextEvery past the last try, a letter of the word being collected is
    /// put two units over its middle, with a chance of textChanceAppears percent.
    /// </summary>
    void CreateLetter(GameObject roof, GameObject building)
    {
        TG_StaticVars vars = TG_StaticVars.instance;
        // Kept relative to this object, which the world shift moves with the grounds.
        float x = roof.transform.position.x - transform.position.x;
        if (x - vars.lastTextPosX < vars.createTextEvery || vars.textIndex >= vars.textCurrent.Length)
        {
            return;
        }
        vars.lastTextPosX = x;
        if (Random.Range(0f, 100f) >= vars.textChanceAppears)
        {
            return;
        }
        GameObject letter = TG_ObjectPooler.instance.GetGameObject(vars.textPrefab.name);
        if (letter == null)
        {
            letter = Instantiate(vars.textPrefab);
        }
        letter.name = vars.textPrefab.name;
        letter.transform.SetParent(building.transform, false);
        letter.transform.position = roof.transform.position + Vector3.up * 2f;
        TG_Letter script = letter.GetComponent<TG_Letter>();
        script.Reset();
        script.text.text = vars.textCurrent.Substring(vars.textIndex, 1);
    }

    void Recycle(List<GameObject> grounds)
    {
        GameObject building = grounds[0];
        grounds.RemoveAt(0);
        // Enemies and obstacles pool themselves once they leave the view.
        building.GetComponent<TG_Building>().enemies.Clear();
        building.GetComponent<TG_Building>().obstacles.Clear();
        SaveChildren(building.transform);
        TG_ObjectPooler.instance.SaveGameObject(building);
    }

    /// <summary>
    /// Pools every piece under its own name, the floor's container empty like the building.
    /// </summary>
    void SaveChildren(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            if (child.name.StartsWith("BuildingTop_"))
            {
                SaveChildren(child);
            }
            TG_ObjectPooler.instance.SaveGameObject(child.gameObject);
        }
    }
}
