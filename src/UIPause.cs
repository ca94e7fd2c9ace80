/*
 * Leaves the Photon room and loads the Menu scene when OnExit is called.
 */
using UnityEngine;

public class UIPause : MonoBehaviour
{
	public static UIPause instance;

	void Awake()
	{
		instance = this;
	}

	public void OnExit()
	{
		PhotonNetwork.LeaveRoom();

		Application.LoadLevel("Menu");
	}
}
