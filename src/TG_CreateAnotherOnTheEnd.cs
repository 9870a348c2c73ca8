using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a row of pooled sprite pieces laid end to end under this transform, recycling the leftmost
/// once it leaves the screen and scrolling the row against the player's speed.
/// </summary>
public class TG_CreateAnotherOnTheEnd : MonoBehaviour {
	// Count of objects that will be spawned.
	public int minCount;
	
	// Prefab of background that will be used to generate new background.
	protected List<GameObject> prefabs;

	// Background moving speed.
	public float speed;
	
	// Player object.
	protected GameObject player;
	
	// Rigidbody of the player.
	protected Rigidbody playerRigidBody;
	
	// Previous player position.
	protected Vector3 prevPlayerPos;

	// Temp.
	protected Transform myTransform;

	protected virtual void Awake () {
		myTransform = transform;
	}

	protected virtual void LateUpdate () {
		// ... update background.
		UpdateBackground ();
	}

	// Initialization.
	protected virtual void Init () {
		// ... find player GameObject and its Rigidbody component.
		player = TG_StaticVars.instance.player;
		playerRigidBody = player.GetComponent<Rigidbody> ();

		for (int i = 0; i < minCount; i++) {
			CreateNext();
		}
	}

	// Create next background.
	protected virtual void CreateNext () {
		// ... if there is any background.
		if(transform.childCount > 0){
			// The last child is the rightmost piece, because pieces are always appended in
			// left-to-right order.
			GameObject lastChild = transform.GetChild (transform.childCount - 1).gameObject;
			float childWidth = lastChild.GetComponent<SpriteRenderer>().bounds.size.x;
			Vector3 newChildPos = lastChild.transform.position;
			// The next piece starts one full width to the right, so pieces with equal widths meet
			// edge to edge.
			newChildPos.x += childWidth;
			
			GameObject prefab = GetRandomPrefab ();
			string prefabName = prefab.name;
			lastChild = TG_ObjectPooler.instance.GetGameObject (prefabName);
			if(lastChild == null){
				lastChild = Instantiate (prefab);
			}

			lastChild.name = prefabName;
			lastChild.transform.SetParent (transform, false);
			// Only x is taken from the chain; y keeps the new piece's own height after parenting.
			newChildPos.y = lastChild.transform.position.y;
			lastChild.transform.position = newChildPos;
		}else{
			GameObject prefab = GetRandomPrefab ();
			string prefabName = prefab.name;
			GameObject pooledPrefab = TG_ObjectPooler.instance.GetGameObject (prefabName);
			if(pooledPrefab == null){
				pooledPrefab = Instantiate (prefab);
			}
			pooledPrefab.name = prefabName;
			pooledPrefab.transform.SetParent (transform, false);
		}
	}

	protected GameObject GetRandomPrefab() {
		// The int overload of Random.Range excludes the upper bound, so any index is valid; an
		// empty list has no valid index.
		int index = Random.Range (0, prefabs.Count);
		return prefabs [index];
	}

	// Update the background.
	protected virtual void UpdateBackground () {
		if(transform.childCount > 0){
			Transform firstChild = transform.GetChild (0);
			float childWidth = firstChild.gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
			Vector3 childPos = firstChild.position;
			// Tests the right edge, so a piece is recycled only once it is fully off the left side
			// of the view.
			childPos.x += childWidth * 0.5f;
			Camera cam = Camera.main;
			Vector3 posOnScreen = cam.WorldToViewportPoint (childPos);
			if(posOnScreen.x < 0){
				// Saving the piece is assumed to take it out from under this transform, so the
				// next child becomes index 0.
				TG_ObjectPooler.instance.SaveGameObject(firstChild.gameObject);
				CreateNext();
			}
		}

		MoveBackground ();
		ResetPosition();
	}

	protected virtual void MoveBackground() {
		if (player != null) {
			Vector3 newBgPos = transform.position;
			// Moving opposite to the player's x velocity, scaled by speed, lets each layer scroll
			// at its own parallax rate.
			newBgPos.x -= playerRigidBody.velocity.x * speed * Time.deltaTime;
			transform.position = newBgPos;
		}
	}

	// Reset position of background if it's x position is greater than value because we do not need infinite unused space between backgrounds.
	protected void ResetPosition() {
		// Once the layer drifts past 1000 units, it snaps back to 0 and children are shifted by
		// the same amount, so they stay put on screen and coordinates stay small.
		if (Mathf.Abs (transform.position.x) > 1000.0f) {
			Vector3 newBGPos = transform.position;
			float diff = newBGPos.x;
			newBGPos.x = 0;
			transform.position = newBGPos;
			
			int count = transform.childCount;
			for (int i=0; i < count; i++) {
				Transform child = transform.GetChild (i);
				Vector3 newPos = child.position;
				// Example: the layer at -1200 moves to 0 and a child at 50 moves to -1150, so its
				// world position is unchanged.
				newPos.x += diff;
				child.position = newPos;
			}
		}
	}
}
