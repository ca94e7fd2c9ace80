/*
 * When a collider tagged like the local player class enters, moves the player to target and
 * applies damage unless damage is zero.
 */
using UnityEngine;

public class TriggerTeleport : MonoBehaviour
{
	public Transform target;

	public int damage = 10;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(ControllerSystem.instance.playerController.selectPlayerClass.tag)) 
		{
			ControllerSystem.instance.playerController.SetPlayerPosition(target.position);	

			if(damage != 0)
			{
				ControllerSystem.instance.playerController.Damage(damage);
			}
		}
	}
}
