// Builds the round scene in code, as Unity's scene would hold it (the tests use Start() too), joins a room
// as master and plays a round against a guest who then leaves. The labels' output is what it shows.
using UnityEngine;

public static class Example
{
	/// <summary>
	/// Start builds the scene, and Engine.Run advances the clock in 0.1 s frames. Join and Leave
	/// broadcast OnPhotonPlayerConnected and OnPhotonPlayerDisconnected to every live behaviour, so
	/// the round sees a guest arrive after 5 s and leave 20 s later.
	/// </summary>
	public static void Main()
	{
		Start();

		Engine.Run(5f);

		// The guest gets ID 2, one above the host's 1.
		PhotonPlayer guest = PhotonNetwork.Join("Guest");

		Engine.Run(20f);

		PhotonNetwork.Leave(guest);

		Engine.Run(8f);
	}

	public static void Start()
	{
		Engine.NewScene("Round");

		// Joining first creates PhotonNetwork.player, which the player's PhotonView below takes as
		// owner. AddComponent runs Awake at once, so every later Awake already sees the room.
		PhotonNetwork.JoinRoom("Player");

		Add<EventSystem>("EventSystem");

		Add<UILabel>("Status").gameObject.AddComponent<UIStatus>();

		Add<UILabel>("MainStatus").gameObject.AddComponent<UIMainStatus>();

		Add<UILabel>("Toast").gameObject.AddComponent<mShowToast>();

		UIPopUp popUp = Add<UILabel>("PopUp").gameObject.AddComponent<UIPopUp>();

		popUp.button1 = Add<UILabel>("Button1", popUp.transform).gameObject.AddComponent<UIClickEvent>();

		popUp.button2 = Add<UILabel>("Button2", popUp.transform).gameObject.AddComponent<UIClickEvent>();

		popUp.gameObject.SetActive(false);

		Add<UIPause>("Pause");

		Add<UILabel>("Vote").gameObject.AddComponent<UIVoteSystem>();

		Add<UIButtonFireColor>("Fire");

		UIChat chat = Add<UIChat>("Chat");

		chat.parent = chat.transform;

		chat.target = Add<UILabel>("ChatLine").gameObject;

		chat.target.SetActive(false);

		chat.targetInput = Add<UIInput>("ChatInput");

		//the player, its cameras, and the spectator camera
		ControllerSystem controllers = Add<ControllerSystem>("Controllers");

		PlayerController player = Add<PlayerController>("Player");

		player.gameObject.AddComponent<PhotonView>().owner = PhotonNetwork.player;

		player.FPController = player.gameObject.AddComponent<vp_FPController>();

		player.animator = player.gameObject.AddComponent<Animator>();

		// The collider lets Physics.Raycast hit this player, and ApplyDamage then finds the
		// PlayerController on the same object.
		player.gameObject.AddComponent<Collider>();

		TPSCamera tps = Add<TPSCamera>("TPSCamera", player.transform);

		tps.player = player;

		tps.mCamera = tps.gameObject.AddComponent<Camera>();

		tps.mCamera.enabled = false;

		tps.fpsCamera = Add<Camera>("FPSCamera", player.transform);

		tps.fpsCamera.gameObject.tag = "MainCamera";

		tps.weaponCamera = new GameObject("WeaponCamera");

		tps.fpsShowName = tps.fpsCamera.gameObject.AddComponent<UIShowName>();

		tps.tpsShowName = tps.gameObject.AddComponent<UIShowName>();

		controllers.playerController = player;

		controllers.cameraController = Add<Camera>("SpectatorCamera").gameObject;

		controllers.cameraController.tag = "MainCamera";

		//the round and its spawn points "1", "2", ...
		RoundSystem round = Add<PhotonView>("Round").gameObject.AddComponent<RoundSystem>();

		round.gameObject.AddComponent<RoundOthers>();

		round.spawnRunners = new GameObject("SpawnRunners").transform;

		round.spawnDeaths = new GameObject("SpawnDeaths").transform;

		// Spawn point i sits at x = i among runners and x = -i among deaths; for example, "3" is
		// at (3,0,0) and at (-3,0,0).
		for (int i = 1; i <= 10; i++)
		{
			Add<Transform>(i.ToString(), round.spawnRunners).position = new Vector3(i, 0, 0);

			Add<Transform>(i.ToString(), round.spawnDeaths).position = new Vector3(-i, 0, 0);
		}
	}

	/// <summary>
	/// An existing component of type T is returned instead of a second one being added. Every
	/// GameObject already has a Transform, so Add&lt;Transform&gt; returns that one.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		GameObject go = new GameObject(name);

		go.transform.parent = parent;

		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}
}
