/*
 * Spawns enemies and push-barrel enemies onto building roofs, reusing pooled objects where
 * possible. InitPooler fills TG_ObjectPooler with copies named after their prefabs, so later
 * GetGameObject calls by prefab name can find them; a null result falls back to Instantiate. Each
 * Create method picks a random count and random prefabs, resets each object and places it at a
 * random x over the roof, one unit above the roof's y. Every spawned object is added to the
 * building's TG_Building enemies list.
 */
using System;
using UnityEngine;

public class TG_EnemyCreator : MonoBehaviour
{
    public void InitPooler()
	{
		// Each pass pools one copy of every enemy and barrel prefab, so the pool starts with four
		// of each, under the prefab's name that the spawns ask for (under the clone's, none was
		// handed out).
		for(int i = 0; i < 4; i++){
			int j = 0;
			int jMax = TG_EnemyManager.instance.enemyPrefabs.Count;
			for(j = 0; j < jMax; j++){

				GameObject obj = TG_EnemyManager.instance.enemyPrefabs[j];
				GameObject newObj = UnityEngine.Object.Instantiate(obj);
				newObj.name = obj.name;
				TG_ObjectPooler.instance.SaveGameObject(newObj);

			}
			j = 0;
			jMax = TG_EnemyManager.instance.enemyBarrelPrefabs.Count;
			for(j = 0; j < jMax; j++){

				GameObject obj = TG_EnemyManager.instance.enemyBarrelPrefabs[j];
				GameObject newObj = UnityEngine.Object.Instantiate(obj);
				newObj.name = obj.name;
				// Each barrel enemy builds its barrel here, and the barrel is pooled as its own
				// object next to its owner.
				TG_EnemyPushBarrel pushBarrel = newObj.GetComponent<TG_EnemyPushBarrel>();
				pushBarrel.CreateBarrel();
				TG_ObjectPooler.instance.SaveGameObject(pushBarrel.barrel);
				TG_ObjectPooler.instance.SaveGameObject(newObj);
			}
		}
	}

	public void CreateEnemies(GameObject roof, GameObject building)
	{
		// Once the tutorial has recorded its enemy, no more enemies spawn while the tutorial is
		// on.
		if(TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.enemyTutorial != null){
			return;
		}
		
		TG_Building buildingBehaviour = building.GetComponent<TG_Building>();
		// The integer Random.Range excludes its maximum, so minEnemy 1 and maxEnemy 4 give 1, 2 or
		// 3 enemies.
		int spawnTotal = UnityEngine.Random.Range(TG_EnemyManager.instance.minEnemy, TG_EnemyManager.instance.maxEnemy);
		MeshRenderer roofMesh = roof.GetComponent<MeshRenderer>();
		// The roof span is taken from the renderer bounds' width, centred on the roof's x.
		float roofLeft = (roof.transform.position.x - roofMesh.bounds.size.x * 0.5f);
		float roofRight = (roof.transform.position.x + roofMesh.bounds.size.x * 0.5f);
		float roofTop = (roof.transform.position.y + 1f);
		float index = 0;
		// Tutorial step 0 forces a single enemy, which the check at the loop's end records.
		if(TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep == 0){
			spawnTotal = 1;
		}
		while(index < spawnTotal){
			int prefabIndex = UnityEngine.Random.Range(0, TG_EnemyManager.instance.enemyPrefabs.Count);
			GameObject prefab = TG_EnemyManager.instance.enemyPrefabs[prefabIndex];
			string prefabName = prefab.name;
			GameObject obj = TG_ObjectPooler.instance.GetGameObject(prefabName);
			if(obj == null) obj = UnityEngine.Object.Instantiate(prefab);

			obj.transform.rotation = Quaternion.identity;
			// Parenting with worldPositionStays false and zeroing the local position clears any
			// pooled offset before the world position is set below.
			obj.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
			Vector3 localPos = obj.transform.localPosition;
			localPos.Set(0, 0, 0);
			obj.transform.localPosition = localPos;

			TG_EnemyController enemy = obj.GetComponent<TG_EnemyController>();
			if(enemy != null){
				enemy.Reset();
			}
			SpriteRenderer objMesh = obj.GetComponentInChildren<SpriteRenderer>();
			float width = objMesh.bounds.size.x;
			// Half the sprite width is kept off each edge: a roof at x 10 and 8 wide gives 6..14,
			// and a sprite 2 wide lands between 7 and 13.
			localPos.x = UnityEngine.Random.Range((roofLeft + width*0.5f), (roofRight - width*0.5f));
           	localPos.y = roofTop;
            obj.transform.position = localPos;
            
			index++;
			buildingBehaviour.enemies.Add(obj);
			
			// Only the first enemy is stored, since the field must still be null.
			if(TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep == 0 && TG_StaticVars.instance.enemyTutorial == null){
				TG_StaticVars.instance.enemyTutorial = obj.transform;
			}
		}
	}
	public void CreateEnemyBarrel(GameObject roof, GameObject building)
	{
		TG_Building buildingBehaviour = building.GetComponent<TG_Building>();
		// With totalSpawnEnemyBarrel 3.7, limit is 4 and spawnLimit 2, so 2 or 3 barrels spawn;
		// with 0.5, limit 1 and spawnLimit 0 give none.
		int limit = Mathf.FloorToInt(TG_StaticVars.instance.totalSpawnEnemyBarrel) + 1;
		int spawnLimit = limit - 2;
		if(spawnLimit < 0) spawnLimit = 0;
		int spawnTotal = UnityEngine.Random.Range(spawnLimit, limit);
		MeshRenderer roofMesh = roof.GetComponent<MeshRenderer>();
		// The left edge sits a quarter width from the centre, so barrels land in the roof's right
		// three quarters.
		float roofLeft = (roof.transform.position.x - roofMesh.bounds.size.x * 0.25f);
		float roofRight = (roof.transform.position.x + roofMesh.bounds.size.x * 0.5f);
		float roofTop = (roof.transform.position.y + 1f);
		float index = 0;
		while(index < spawnTotal){
			int prefabIndex = UnityEngine.Random.Range(0, TG_EnemyManager.instance.enemyBarrelPrefabs.Count);
			GameObject prefab = TG_EnemyManager.instance.enemyBarrelPrefabs[prefabIndex];
			string prefabName = prefab.name;
			GameObject obj = TG_ObjectPooler.instance.GetGameObject(prefabName);
			if(obj == null) obj = UnityEngine.Object.Instantiate(prefab);

			obj.transform.rotation = Quaternion.identity;
			obj.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
			Vector3 localPos = obj.transform.localPosition;
			localPos.Set(0, 0, 0);
			obj.transform.localPosition = localPos;

			SpriteRenderer objMesh = obj.GetComponentInChildren<SpriteRenderer>();
			float width = objMesh.bounds.size.x;
			localPos.x = UnityEngine.Random.Range((roofLeft + width*0.5f), (roofRight - width*0.5f));
           	localPos.y = roofTop;
            obj.transform.position = localPos;

			TG_EnemyPushBarrel enemy = obj.GetComponent<TG_EnemyPushBarrel>();
			// Unlike enemies, barrels are reset after they are placed.
			enemy.Reset();
			index++;
			buildingBehaviour.enemies.Add(obj);
		}
	}
}
