/*
 * Switches the local view between the player object and a free camera, and records in
 * SelectController which one is active. Awake sets the static instance so other scripts can reach
 * it.
 */
using UnityEngine;

public class ControllerSystem : MonoBehaviour
{
	public enum ControllerType
	{
		Off,
		Player,
		Camera
	}

	public ControllerType SelectController;

	public PlayerController playerController;

	public GameObject cameraController;

	public static ControllerSystem instance;

	void Awake()
	{
		instance = this;
	}

	public void DeactiveAll()
	{
		playerController.gameObject.SetActive(false);

		cameraController.SetActive(false);

		SelectController = ControllerType.Off;
	}

	/// <summary>
	/// Class, position and rotation are applied even when active is false. Only the player object
	/// is touched, so the camera keeps whatever state it had.
	/// </summary>
	public void SetActivePlayer(bool active, RoundSystem.Team team, Vector3 pos, Vector3 rot)
	{
		playerController.gameObject.SetActive(active);

		playerController.SetPlayerClass(team);

		playerController.SetPlayerPosition(pos);

		playerController.transform.eulerAngles = rot;

		SelectController = active ? ControllerType.Player : ControllerType.Off;
	}

	public void SetActiveCamera(bool active, Vector3 pos, Vector3 rot)
	{
		cameraController.SetActive(active);

		cameraController.transform.position = pos;

		cameraController.transform.eulerAngles = rot;

		SelectController = active ? ControllerType.Camera : ControllerType.Off;
	}
}
