/*
 * Keeps the leader's x coordinate bounded. When the object passes maxX, it moves back by maxX
 * together with the camera, the scene's parent layers and every other player, so relative
 * positions and flown distances stay the same. For example, with maxX 1000, a leader at 1003 moves
 * to 3. Renew rebuilds the list of layer parents from TG_StaticVars and is run at Start and by
 * ChangeRole.
 */
using UnityEngine;

public class TG_PosXLimiter : MonoBehaviour
{
	public Transform[] objects;

	public float maxX;

	private Camera cam;

	private void Awake()
	{
		cam = Camera.main;
	}

	private void Start()
	{
		Renew();
	}

	public void Renew()
	{
		objects = new Transform[7];
		objects[0] = TG_StaticVars.instance.CloudParent.transform;
		objects[1] = TG_StaticVars.instance.Background0Parent.transform;
		objects[2] = TG_StaticVars.instance.Background1Parent.transform;
		objects[3] = TG_StaticVars.instance.Background2Parent.transform;
		objects[4] = TG_StaticVars.instance.ObjectParent.transform;
		objects[5] = TG_StaticVars.instance.GroundParent.transform;
		objects[6] = TG_StaticVars.instance.ForegroundParent.transform;
	}

	private void Update()
	{
		if (transform.position.x >= maxX)
		{
			Vector3 position = transform.position;
			position.x -= maxX;
			transform.position = position;
			// Shifted too, so the player's previous position stays comparable with the new one.
			TG_StaticVars.instance.prevPlayerPos.x -= maxX;
			position = cam.transform.position;
			position.x -= maxX;
			cam.transform.position = position;
			cam.GetComponent<TG_CameraFollowTarget>().leaderLastPosX -= maxX;
			TG_CharacterController controller = GetComponent<TG_CharacterController>();
			if (controller != null)
			{
				controller.flyTarget.x -= maxX;
			}
			if (controller != null && (controller.flyOn || controller.ufoOn))
			{
				Debug.Log("pos X limiters");
				Debug.Log("flyStartPos.x before = " + controller.flyStartPos.x);
				// Moving the start point by the same amount keeps position minus start, the
				// distance flown, unchanged.
				controller.flyStartPos.x -= maxX;
				Debug.Log("flyStartPos.x  after = " + controller.flyStartPos.x);
				Debug.Log("transform position x = " + controller.transform.position.x);
				Debug.Log("distance = " + (controller.transform.position.x - controller.flyStartPos.x));
			}
			int count = objects.Length;
			for (int i = 0; i < count; i++)
			{
				position = objects[i].position;
				position.x -= maxX;
				objects[i].position = position;
			}
			count = TG_PlayerManager.instance.allPlayers.Count;
			// Stops before index 0, taking the object at index 0 to be this one, which was already
			// moved above.
			for (int index = count - 1; index >= 1; index--)
			{
				position = TG_PlayerManager.instance.allPlayers[index].transform.position;
				position.x -= maxX;
				TG_PlayerManager.instance.allPlayers[index].transform.position = position;
				controller = TG_PlayerManager.instance.allPlayers[index].GetComponent<TG_CharacterController>();
				if (controller != null)
				{
					controller.flyTarget.x -= maxX;
				}
				if (controller != null && (controller.flyOn || controller.ufoOn))
				{
					controller.flyStartPos.x -= maxX;
				}
			}
		}
	}
}
