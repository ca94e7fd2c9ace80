/*
 * Drives the local player's class, position, health and animation, and sends damage and animations
 * as Photon RPCs. SetPlayerClass picks the runner or killer class by team, tags the object with it
 * and restores full health. When the Damage RPC takes health to 0 or below, a death is counted and
 * the round is told to place a spectator camera and recheck the players.
 */
using UnityEngine;

public class PlayerController : Photon.MonoBehaviour
{
	[System.Serializable]
	public class PlayerClass
	{
		public string tag;
	}

	public PlayerClass runnerClass = new PlayerClass { tag = "Runner" };

	public PlayerClass killerClass = new PlayerClass { tag = "Killer" };

	public PlayerClass selectPlayerClass;

	public vp_FPController FPController;

	public Animator animator;

	public int maxHealth = 100;

	public int health;

	public void SetPlayerClass(RoundSystem.Team team)
	{
		// With playersSettings on, the round's classes replace this player's own before the choice
		// is made.
		if (RoundSystem.instance.playersSettings)
		{
			runnerClass = RoundSystem.instance.runnerClass;

			killerClass = RoundSystem.instance.killerClass;
		}

		selectPlayerClass = team == RoundSystem.Team.Killer ? killerClass : runnerClass;

		gameObject.tag = selectPlayerClass.tag;

		health = maxHealth;
	}

	public void SetPlayerPosition(Vector3 pos)
	{
		FPController.SetPosition(pos);
	}

	[PunRPC]
	public void Damage(int damage)
	{
		health -= damage;

		if (health <= 0)
		{
			PlayerStatistics.SetDeath1();

			RoundSystem.instance.OnCreateCamera(transform.position, transform.eulerAngles);

			RoundSystem.instance.OnCheckPlayers();
		}
	}

	public void ApplyDamage(RaycastHit hit)
	{
		PlayerController target = hit.collider.GetComponent<PlayerController>();

		// Only a hit on a player of another team counts. The RPC goes to the target's owner, whose
		// copy runs Damage with the target's full maxHealth, so one hit takes 100 to 0. The kill
		// is counted here.
		if (target != null && PhotonCustomValue.GetTeam(target.photonView.owner) != PhotonCustomValue.GetTeam(PhotonNetwork.player))
		{
			target.photonView.RPC("Damage", target.photonView.owner, target.maxHealth);

			PlayerStatistics.SetKills1();
		}
	}

	public void PlayAnimation(int id)
	{
		photonView.RPC("PhotonPlayAnimation", PhotonTargets.All, id);
	}

	[PunRPC]
	void PhotonPlayAnimation(int id)
	{
		// The state name is built from the id; for example, 3 plays "anim_3".
		animator.Play("anim_" + id);
	}
}
