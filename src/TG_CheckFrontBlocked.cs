/*
 * Reacts when this trigger touches a collider tagged "Ground". It stops the character found above
 * it. For the leader it also ends an active plane or horsey power-up and plays crash particles,
 * while a follower is lifted onto the roof of the building it hit.
 */
using UnityEngine;

public class TG_CheckFrontBlocked: MonoBehaviour {
	 
	void OnTriggerEnter(Collider other){
		Vector3 pos;
		Transform tr;
		GameObject roof;
		TG_BuildingOrganizer organizer;

        if (other.tag == "Ground")
        {
            TG_CharacterController charController;
            charController = transform.parent.GetComponentInParent<TG_CharacterController>();

            if (charController != null)
            {
                charController.isMoving = false;
                if (charController.leader)
                {
                    if (charController.planeOn || charController.horseyOn)
                    {
                        TG_PlayerManager.instance.PutPowerUpOff();
                    }

                    TG_StaticVars.instance.PlayCrashParticleSystem(transform.position);
                }
            }

            // Followers only: the building organizer is looked up from the hit collider's parent
            // upward, and the object moved is this object's grandparent.
            if (charController != null && !charController.leader && other.transform != null && other.transform.parent != null)
            {
                organizer = other.transform.parent.GetComponentInParent<TG_BuildingOrganizer>();
                if (organizer != null)
                {
                    if (organizer.roof != null)
                    {
                        roof = organizer.roof;

                        tr = transform.parent.transform.parent.transform;
                        pos = tr.position;
                        // Puts the sprite's bottom 0.1 above the roof: a roof at y 2 and a sprite
                        // 1 high give y 2.6.
                        pos.y = roof.transform.position.y + 0.1f + tr.GetComponentInChildren<SpriteRenderer>().bounds.size.y * 0.5f;
                        tr.position = pos;
                    }
                }
            }
        }
    }

	void OnTriggerExit(Collider other){
	}
}
