/*
 * Keeps inactive GameObjects in per-name lists for reuse. SaveGameObject deactivates an object,
 * moves it under poolerParent and files it by its current name. GetGameObject takes the oldest one
 * back out, reactivated and unparented. Each list holds at most maxSize objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_ObjectPooler : MonoBehaviour {

	public static TG_ObjectPooler instance;
	public GameObject poolerParent;

	public Dictionary<string, List<GameObject>> pooler;
	public int maxSize = 500;

	private void Awake () {
		if(TG_ObjectPooler.instance != null) {
			Destroy(TG_ObjectPooler.instance);
		}
		TG_ObjectPooler.instance = this;

		this.pooler = new Dictionary<string, List<GameObject>>();
	}

	public void Reset () {
		// Replacing the dictionary drops its references without destroying the pooled objects,
		// which stay under poolerParent.
		this.pooler = new Dictionary<string, List<GameObject>>();
	}

	public bool SaveGameObject(GameObject go) {
		go.SetActive(false);
		go.transform.SetParent(this.poolerParent.transform, false);
		List<GameObject> values = null;
		if(this.pooler.TryGetValue(go.name, out values)) {

			// A full list means the object is destroyed and false is returned.
			if(values.Count < this.maxSize) {
				values.Add(go);
			}
			else {
				Destroy(go);
				return false;
			}
		}
		else {
			values = new List<GameObject>();
			values.Add(go);
			this.pooler.Add(go.name, values);
		}
		return true;
	}

	public GameObject GetGameObject(string name) {
		List<GameObject> values = null;

		// Returns null both for an unknown name and for an emptied list.
		if(!this.pooler.TryGetValue(name, out values)) {
			return null;
		}
		if(values.Count > 0) {
			GameObject go = values[0];
			values.RemoveAt(0);
			go.SetActive(true);
			go.transform.SetParent(null, false);
			return go;
		}
		return null;
	}
}
