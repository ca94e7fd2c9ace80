/*
 * Moves the local player's first-person controller to target when a collider tagged like the
 * selected player class enters.
 */
using UnityEngine;

public class TriggerPosition : MonoBehaviour
{
	public Transform target;

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag (ControllerSystem.instance.playerController.selectPlayerClass.tag) && target != null) 
		{
			ControllerSystem.instance.playerController.FPController.SetPosition(target.position);	
		}
	}
}
