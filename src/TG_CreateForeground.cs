/*
 * Lays foreground pieces end to end like the base class, but keeps them at the parent's depth and
 * shows each added piece only three times in ten.
 */
using UnityEngine;

public class TG_CreateForeground : TG_CreateAnotherOnTheEnd {
	void Start () {
		// ... get a prefab.
		prefabs = TG_ThemeManager.instance.currentTheme.foregroundPrefabs;

		// ... init.
		Init ();
	}

	protected override void LateUpdate () {
		base.LateUpdate ();
	}

	// Create next background.
	protected override void CreateNext () {
		// ... if there is any background.
		if(transform.childCount > 0){
			GameObject lastChild = transform.GetChild (transform.childCount - 1).gameObject;
			// A hidden piece's renderer reports empty bounds, so the width comes from its sprite.
			Sprite lastSprite = lastChild.GetComponent<SpriteRenderer>().sprite;
			// Sprite pixel width over pixels per unit, times world scale: 512 px at 100 ppu and
			// scale 1 give 5.12 units.
			float childWidth = lastSprite.rect.width / lastSprite.pixelsPerUnit * lastChild.transform.lossyScale.x;
			Vector3 newChildPos = lastChild.transform.position;
			newChildPos.x += childWidth;
			
			GameObject prefab = GetRandomPrefab ();
			string prefabName = prefab.name;
			lastChild = TG_ObjectPooler.instance.GetGameObject (prefabName);
			if(lastChild == null){
				lastChild = Instantiate (prefab);
			}
			
			lastChild.name = prefabName;
			lastChild.transform.SetParent (transform, false);
			// Keeps the piece's own height, so only x is taken from the previous piece.
			newChildPos.y = lastChild.transform.position.y;
			lastChild.transform.position = newChildPos;
			// Local z is zeroed so every piece sits at the parent's depth, whatever the prefab
			// set.
			newChildPos = lastChild.transform.localPosition;
			newChildPos.z = 0;
			lastChild.transform.localPosition = newChildPos;

			// This gives 0 to 9, and values 0, 1 and 2 show the piece, a 30% chance. The active
			// state is set both ways, so a reused piece never keeps its old state.
			int ShowForeGround = Random.Range(0,10);

			if(ShowForeGround < 3){
				lastChild.SetActive(true);
			}else{
				lastChild.SetActive(false);
			}


		}else{
			GameObject prefab = GetRandomPrefab ();
			string prefabName = prefab.name;
			GameObject pooledPrefab = TG_ObjectPooler.instance.GetGameObject (prefabName);
			if(pooledPrefab == null){
				pooledPrefab = Instantiate (prefab);
			}
			pooledPrefab.name = prefabName;
			pooledPrefab.transform.SetParent (transform, false);
			Vector3 newChildPos = pooledPrefab.transform.localPosition;
			newChildPos.z = 0;
			pooledPrefab.transform.localPosition = newChildPos;
		}
	}
}
