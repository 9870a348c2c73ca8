/*
 * Throws bursts of randomly chosen prefabs from this object's position with random linear and
 * angular velocities, and takes objects from the pooler when it has one. After each burst it waits
 * a random delay before the next one. The first burst fires on the first frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_FXThingThrowed : MonoBehaviour {
	public List<GameObject> prefabs;
	public int burstNumber = 1;
	public Vector3 velMin;
	public Vector3 velMax;
	public Vector3 angVelMin;
	public Vector3 angVelMax;
	public float minDelay;
	public float maxDelay;

	private float delay;
	private float delayCounter;
	private int totalPrefabs;

	private bool canCreate = true;

	// Use this for initialization
	void Start () {
		totalPrefabs = prefabs.Count;
	}
	
	// Update is called once per frame
	void Update () {
		if (!canCreate) {
			delayCounter +=Time.deltaTime;
			if ( delayCounter >= delay ) {
				delayCounter = 0;
				canCreate = true;
			}
		}

		if ( canCreate ) {
			for ( int i = 0; i < burstNumber; i++)
            {
				int indexObj=Random.Range(0,totalPrefabs);
				string nameObj = prefabs[indexObj].name;
				GameObject obj = TG_ObjectPooler.instance.GetGameObject(nameObj);//Reuse dont destroy
				if(obj==null)
				{
					obj = Instantiate(prefabs[indexObj], transform.position, Quaternion.identity) as GameObject;
				}
				// Restores the prefab name, which Instantiate would suffix, because the name is
				// what the pooler is asked for.
				obj.name = nameObj;


				obj.transform.position = transform.position;
				Rigidbody rb = obj.GetComponent<Rigidbody>();
				Vector3 vel = new Vector3(Random.Range(velMin.x,velMax.x),Random.Range(velMin.y,velMax.y),Random.Range(velMin.z,velMax.z));
				Vector3 angVel = new Vector3(Random.Range(angVelMin.x,angVelMax.x),Random.Range(angVelMin.y,angVelMax.y),Random.Range(angVelMin.z,angVelMax.z));
				rb.velocity = vel;
				rb.angularVelocity = angVel;
			}

			canCreate = false;
			// Float Range includes both ends, so a min of 1 and a max of 2 give a delay between 1
			// and 3 seconds.
			delay = Random.Range(minDelay,maxDelay+1);
			delayCounter = 0;
		}

	}
}
