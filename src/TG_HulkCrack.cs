/*
 * Drops a randomly chosen crack prefab at legPosition while the character is grounded and alive,
 * at most once per interval seconds, taking it from the pooler when one is available.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_HulkCrack : MonoBehaviour {
	public List<GameObject> prefabs;
	public TG_CharacterController charControl;
	public Transform legPosition;
	public float interval = 0.2f;
	private float intervalCounter;
	
	private int totalPrefabs;
	private bool canCrack = true;
	
	// Use this for initialization
	void Start () {
		totalPrefabs = prefabs.Count;
	}
	
	// Update is called once per frame
	void Update () {
		if (!canCrack) {
			intervalCounter +=Time.deltaTime;
			if ( intervalCounter >= interval ) {
				intervalCounter = 0;
				canCrack = true;
			}
		}
		
		// While the character is airborne or dead, canCrack stays true, so a crack appears on the
		// very first frame back on the ground.
		if ( canCrack && charControl != null && charControl.grounded && !charControl.dead ) {
			int index=Random.Range(0,totalPrefabs);
			string nameObj = prefabs[index].name;
			GameObject obj = TG_ObjectPooler.instance.GetGameObject(nameObj);//Reuse dont destroy
			if(obj==null)
			{
				obj = Instantiate(prefabs[index]);
			}
			obj.name = nameObj;
			obj.transform.position = legPosition.position;
			canCrack = false;
		}
	}
}
