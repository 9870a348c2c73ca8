/*
 * Keeps minCount clouds in the main camera's view, each with a random scale, height and speed.
 * Clouds whose right edge leaves the view on the left go back to the pooler, and CreateNext spawns
 * one just past the right edge, so the count stays level.
 */
using UnityEngine;

public class TG_CreateClouds : TG_CreateAnotherOnTheEnd {
	
	// Main camera, need this to determine player position in the screen space.
	private Camera cam;
	
	protected override void Awake () {
		base.Awake ();
		
		// ... get main camera object.
		if (cam == null) {
			// Cached once, because Init, CreateNext and UpdateBackground all convert between
			// viewport and world positions with it.
			cam = Camera.main;
		}
	}
	
	void Start () {
		// ... get a clouds prefebas.
		prefabs = TG_ThemeManager.instance.currentTheme.cloudPrefabs;
		
		// ... init.
		Init ();
	}
	
	protected override void Init () {
		// ... find player GameObject and its Rigidbody component.
		player = TG_StaticVars.instance.player;
		playerRigidBody = player.GetComponent<Rigidbody> ();
		
		// ... instantiate clouds with a random scale, speed, position(on the top of the screen).
		for (int i = 0; i < minCount; i++) {
			GameObject prefab = GetRandomPrefab ();
			string prefabName = prefab.name;
			GameObject pooledPrefab = TG_ObjectPooler.instance.GetGameObject (prefabName);
			if(pooledPrefab == null){
				pooledPrefab = Instantiate (prefab);
			}
			pooledPrefab.name = prefabName;
			
			Vector3 scale = pooledPrefab.transform.localScale;
			// One value for x and y keeps the cloud's proportions, and z stays 1.
			float value = Random.Range (0.5f, 1.1f);
			scale.Set (value, value, 1);
			pooledPrefab.transform.localScale = scale;
			
			pooledPrefab.transform.SetParent (transform, false);
			Vector3 newPos = pooledPrefab.transform.position;
			
			// A viewport x from 0 to 1.5 lets some clouds start off the right edge and drift in
			// later.
			float xc = Random.Range (0f, 1.5f);
			Vector3 cloudViewportPos = new Vector3 (xc, 0.0f, pooledPrefab.transform.position.z);
			newPos.x =  cam.ViewportToWorldPoint(cloudViewportPos).x;
			
			float randomYPos = Random.Range (TG_StaticVars.instance.cloudYMin, TG_StaticVars.instance.cloudYMax);
			newPos.y = randomYPos;
			
			pooledPrefab.transform.position = newPos;
			pooledPrefab.GetComponent<TG_Cloud>().speed = Random.Range (TG_StaticVars.instance.cloudSpeedMin, TG_StaticVars.instance.cloudSpeedMax);
		}
	}
	
	// Create a new one if we still need clouds, move it to the coords on the right screen borde - Create like an infinite clouds.
	protected override void CreateNext () {
		GameObject prefab = GetRandomPrefab ();
		string prefabName = prefab.name;
		GameObject pooledPrefab = TG_ObjectPooler.instance.GetGameObject (prefabName);
		if(pooledPrefab == null){
			pooledPrefab = Instantiate (prefab);
		}
		pooledPrefab.name = prefabName;
		pooledPrefab.transform.SetParent (transform, false);
		
		Vector3 scale = pooledPrefab.transform.localScale;
		float value = Random.Range (0.5f, 1.1f);
		scale.Set (value, value, 1);
		pooledPrefab.transform.localScale = scale;
		// Width is read after the new scale is set, so it matches the cloud as drawn.
		float cloudWidth = pooledPrefab.GetComponent<SpriteRenderer>().bounds.size.x;
		
		float xPos = cam.ViewportToWorldPoint (new Vector3 (1.0f, 0.0f, pooledPrefab.transform.position.z)).x;
		float randomYPos = Random.Range (TG_StaticVars.instance.cloudYMin, TG_StaticVars.instance.cloudYMax);
		
		Vector3 newPos = pooledPrefab.transform.position;
		// Centring the cloud half a width past the right edge puts its left edge on the border: an
		// edge at x 10 and a width of 4 give a centre of 12.
		newPos.x = xPos + cloudWidth * 0.5f;
		newPos.y = randomYPos;
		pooledPrefab.transform.position = newPos;
		pooledPrefab.GetComponent<TG_Cloud> ().speed = Random.Range (TG_StaticVars.instance.cloudSpeedMin, TG_StaticVars.instance.cloudSpeedMax);
	}
	
	protected override void UpdateBackground () {
		int childCount = transform.childCount;
		// Walking down from the last index leaves the clouds that CreateNext appends above the
		// start, so they are not checked this frame.
		for (int i = childCount - 1; i >= 0; i--) {
			Transform child = transform.GetChild (i);
			float cloudWidth = child.gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
			Vector3 childPos = child.position;
			childPos.x += cloudWidth * 0.5f;
			Vector3 posOnScreen = cam.WorldToViewportPoint (childPos);
			// A negative viewport x for the right edge means the whole cloud has passed the left
			// side of the view.
			if (posOnScreen.x < 0) {
				if(TG_ObjectPooler.instance != null)
					TG_ObjectPooler.instance.SaveGameObject(child.gameObject);
				CreateNext ();
			}
		}
		
		MoveBackground ();
		ResetPosition ();
	}
}
