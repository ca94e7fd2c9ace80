/*
 * Drives the networked round loop: the master client waits for a second player, splits players
 * into killers and runners, broadcasts state and a 3-2-1 countdown, and declares a winner once a
 * team is empty. Teams and spawn slots live in player custom values, and round state and UI text
 * travel as RPCs from the master to all clients. A round runs OnStartRound, then OnCreatePlayer on
 * every client, then the countdown that dispatches PlayRound, then PhotonCheckPlayers. FinishRound
 * schedules the next OnStartRound after 6 seconds. The component also relays chat, friend
 * requests, kicks, votes, settings and map loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class RoundSystem : Photon.MonoBehaviour
{
	public enum RoundState
	{
		WaitPlayer,
		StartRound,
		PlayRound,
		EndRound
	}
	
	public enum Team
	{
		Dead,
		Runner,
		Killer
	}

	/// <summary>
	/// Set on each client only through PhotonUpdateRoundStatus, which the master broadcasts;
	/// RoundOthers reads it to decide when play time counts.
	/// </summary>
	public RoundState roundState;

	/// <summary>
	/// Local copy of this client's team, set in OnCreatePlayer and compared by name with the
	/// winning team in OnFinishRoundSettings.
	/// </summary>
	public Team playerTeam;

	public GameObject player;

	public Transform spawnRunners;

	public Transform spawnDeaths;

	public bool miniGame = false;

	public bool pvpArena = false;

	public string developerText;
	
	//player
	[Header("Players Settings")]

	public bool playersSettings = false;

	public PlayerController.PlayerClass runnerClass;

	public PlayerController.PlayerClass killerClass;

	public ObscuredInt playerHeight = 0;

	public ObscuredBool isPlayerHeight = false;

	/// <summary>
	/// Seconds left in the pre-round countdown: OnShowTimer shows 3, 2, 1 and then Go, and
	/// OnFinishTimer resets it to 3.
	/// </summary>
	int timeTimer = 3;

	/// <summary>
	/// Cleared by OnFinishTimer; OnShowTimer does nothing while it is false.
	/// </summary>
	bool isTimerStart;

	/// <summary>
	/// Latest pause state, read when pauseTimer fires 10 seconds after a pause to decide whether to
	/// exit.
	/// </summary>
	bool isPause;

	System.Timers.Timer pauseTimer;
	
	/// <summary>
	/// Sender of the friend request now shown in the popup; cleared once the answer has been sent.
	/// </summary>
	PhotonPlayer playerSendFriend;
	
	/// <summary>
	/// True from OnFinishRoundSettings until the next OnCreatePlayer; PhotonCheckPlayers does
	/// nothing while it is set, so each round is won only once.
	/// </summary>
	bool isFinishRound;

	/// <summary>
	/// Map chosen through PhotonSetNextMap; when it is set, the master's next OnStartRound loads it
	/// instead of starting a round.
	/// </summary>
	string nextMap;

	public bool voiceChat;

	/// <summary>
	/// Last awakened RoundSystem, used by other components such as UIChat and RoundOthers to reach
	/// this one.
	/// </summary>
	public static RoundSystem instance;

	void Awake () 
	{
		instance = this;
	}

	void Start()
	{
		// Without a Photon connection there is no room to play in, so the scene returns to Menu
		// before anything is instantiated.
		if(!PhotonNetwork.connected)
		{
			Application.LoadLevel("Menu");

			return;
		}
		
		//init player
		player = PhotonNetwork.Instantiate ("Controller", Vector3.zero, Quaternion.identity, 0);
		
		// The master starts the wait-for-players cycle and spawns itself as a runner, while a
		// joining client starts as a spectator camera at the runners' spawn until the next round
		// gives it a team.
		if(PhotonNetwork.isMasterClient)
		{
			ActivationWaitPlayer();
		}
		else
		{
			OnCreateCamera (spawnRunners.position, spawnRunners.eulerAngles);
		}
		
		//add event
		EventSystem.AddEventListener ("FinishRound", OnFinishRound);
		EventSystem.AddEventListener ("PlayRound", OnPlayRound);

		// Refreshes this player's ping in its custom values every 3 seconds.
		InvokeRepeating ("UpdatePing", 3f, 3f);

		// Incoming Photon messages are processed again only from here, after the controller and
		// the event listeners exist.
		PhotonNetwork.isMessageQueueRunning = true;
	}
	
	/// <summary>
	/// Puts the local player back into waiting: spawn slot 1, WaitPlayer broadcast (only when
	/// master), the polling loop, and a runner body so the player can move while waiting.
	/// </summary>
	void ActivationWaitPlayer()
	{		
		EventSystem.Dispatch ("WaitPlayer");
		
		PhotonCustomValue.SetSpawnPosition (PhotonNetwork.player, 1);
		
		UpdateRoundStatus (RoundState.WaitPlayer);
		
		OnWaitPlayer ();
		
		OnCreateRunner();
	}

	/// <summary>
	/// Polls every 4 seconds while the state stays WaitPlayer; any other state ends the loop. With
	/// two or more players the state becomes PlayRound (the broadcast needs the master) and
	/// OnStartRound runs 4 seconds later.
	/// </summary>
	void OnWaitPlayer()
	{
		OnSendUIStatus (Localization.Get("Waiting for other players"), true);
		
		vp_Timer.In (4f, delegate() {

			if(roundState == RoundState.WaitPlayer)
			{
				// With one player in the room the check is scheduled again, so the loop runs until
				// someone joins.
				if(PhotonNetwork.playerList.Length <= 1)
				{
					OnWaitPlayer();
				}
				else
				{
					UpdateRoundStatus(RoundState.PlayRound);				
					
					vp_Timer.In (4f, delegate() {
						
						OnStartRound();
					});
				}
			}
		});
	}

	/// <summary>
	/// Local text goes straight to this client's status list. Otherwise it goes to all clients with
	/// an optional localization key, which each receiver translates into its own language.
	/// </summary>
	public void OnSendUIStatus(string text, bool local, string localize = "")
	{
		if (local) {
			UIStatus.instance.OnNewLine (text);		
		}
		else
		{
			photonView.RPC("PhotonOnSendUIStatus", PhotonTargets.All, text, localize);
		}
	}
	
	[PunRPC]
	void PhotonOnSendUIStatus(string text, string localize)
	{
		if (string.IsNullOrEmpty (localize)) {
			UIStatus.instance.OnNewLine (text);
		}
		else 
		{
			string textLocalized = Localization.Get (localize);

			// Each '@' is replaced, so "<name> @" with the key "Connect" shows the colored name
			// followed by the receiver's translation of Connect.
			text = text.Replace ("@", textLocalized);
			UIStatus.instance.OnNewLine (text);		
		}	
	}
	
	/// <summary>
	/// Broadcasts a large on-screen message to all clients, with the same '@' localization
	/// substitution as the status list.
	/// </summary>
	public void OnSendUIMainStatus(string text, string localize = "")
	{
		photonView.RPC("PhotonOnSendUIMainStatus", PhotonTargets.All, text, localize);
	}
	
	[PunRPC]
	void PhotonOnSendUIMainStatus(string text, string localize)
	{
		if(string.IsNullOrEmpty(localize))
		{
			UIMainStatus.ShowText (text);
		}
		else 
		{
			string textLocalized = Localization.Get (localize);

			text = text.Replace ("@", textLocalized);
			UIMainStatus.ShowText (text);		
		}
	}

	public void OnSendChat(string text)
	{
		// Symbols are stripped before the colored name prefix is added, so markup typed by the
		// user is removed while the prefix keeps its own.
		text = NGUIText.StripSymbols (text);
		
		text = UIColor.TeamColor (PhotonNetwork.player) + ": " + text;

		photonView.RPC ("PhotonOnSendChat", PhotonTargets.All, text);
	}

	[PunRPC]
	void PhotonOnSendChat(string text)
	{	
		UIChat.instance.OnNewLine (text);
	}

	/// <summary>
	/// Marks the local player as Runner and spawns it at the spawnRunners child whose name is the
	/// player's spawn slot number; for example, slot 2 uses child "2". The facing always comes from
	/// spawnRunners itself.
	/// </summary>
	void OnCreateRunner()
	{	
		PhotonCustomValue.SetTeam (PhotonNetwork.player, Team.Runner);

		ControllerSystem.instance.DeactiveAll ();
		
		Vector3 pos = spawnRunners.position;

		pos = spawnRunners.FindChild(PhotonCustomValue.GetSpawnPosition(PhotonNetwork.player).ToString()).position;

		ControllerSystem.instance.SetActivePlayer(true, Team.Runner, pos, spawnRunners.eulerAngles);
	}
	
	/// <summary>
	/// Same as OnCreateRunner, but with the Killer team and the children of spawnDeaths.
	/// </summary>
	void OnCreateKiller()
	{		
		PhotonCustomValue.SetTeam (PhotonNetwork.player, Team.Killer);

		ControllerSystem.instance.DeactiveAll ();
		
		Vector3 pos = spawnDeaths.position;

		pos = spawnDeaths.FindChild(PhotonCustomValue.GetSpawnPosition(PhotonNetwork.player).ToString()).position;

		ControllerSystem.instance.SetActivePlayer (true, Team.Killer, pos, spawnDeaths.eulerAngles);
	}
	
	/// <summary>
	/// Turns the local player into a spectator: team Dead, all controllers off, and a free camera
	/// at the given position and rotation.
	/// </summary>
	public void OnCreateCamera(Vector3 pos, Vector3 rot)
	{		
		PhotonCustomValue.SetTeam (PhotonNetwork.player, Team.Dead);

		ControllerSystem.instance.DeactiveAll ();
		
		ControllerSystem.instance.SetActiveCamera (true, pos, rot);
	}

	/// <summary>
	/// Only the master reacts: it announces the join, brings the newcomer up to date on the round
	/// state and, outside WaitPlayer, runs the win check again.
	/// </summary>
	void OnPhotonPlayerConnected (PhotonPlayer playerConnect) 
	{
		if(PhotonNetwork.isMasterClient)
		{	
			OnSendUIStatus (UIColor.TeamColor(playerConnect) + " @", false, "Connect");
			
			// Sends the current state only to the newcomer, because the others already have it.
			UpdateRoundStatus (roundState, playerConnect);

			if(roundState != RoundState.WaitPlayer)
			{
				OnCheckPlayers ();
			}
		}
	}

	/// <summary>
	/// A leaving player may have been the last runner or killer, so the master runs the win check
	/// again.
	/// </summary>
	void OnPhotonPlayerDisconnected (PhotonPlayer playerDisconnect) 
	{	
		if(PhotonNetwork.isMasterClient)
		{
			OnSendUIStatus (UIColor.TeamColor(playerDisconnect) + " @", false, "Disconnect");
			
			OnCheckPlayers ();
		}
	}

	void OnMasterClientSwitched (PhotonPlayer newMaster)
	{
		// Shows the toast only on the client that has just become master.
		if(newMaster.ID == PhotonNetwork.player.ID)
		{
			mShowToast.ShowLabel (newMaster.NickName + " " + Localization.Get("Became a server administrator"), 4f);
		}
	}

	/// <summary>
	/// Number of killers per round: in pvpArena, half the players with integer division (5 players
	/// give 2); otherwise 2 with more than 8 players and 1 with up to 8.
	/// </summary>
	int OnSelectMaxDeaths (int maxPlayers)
	{
		if (pvpArena)
			return maxPlayers/2;

		if (maxPlayers > 8) {
			return 2;
		} else {
			return 1;
		}
	}

	/// <summary>
	/// On the master, a pending nextMap takes priority and turns the round start into a level load.
	/// With one player left, the client goes back to waiting; otherwise the master assigns teams.
	/// </summary>
	void OnStartRound()
	{	
		if (PhotonNetwork.isMasterClient && !string.IsNullOrEmpty (nextMap)) 
		{
			OnLoadMap(nextMap);

			return;
		}

		if (PhotonNetwork.playerList.Length <= 1) 
		{
			ActivationWaitPlayer ();
		} 
		else if (PhotonNetwork.isMasterClient)
		{			
			List<PhotonPlayer> killersList = PhotonNetwork.playerList.ToList ();
			
			//choose default killers
			int playersToKillerCount = OnSelectMaxDeaths (killersList.Count);

			for (int i = 0; i < playersToKillerCount; i++) 
			{
				// Removing each chosen player means no one is picked twice. For example, 10
				// players outside the arena give 2 killers in slots 1 and 2, and the remaining 8
				// runners get slots 1 to 8.
				int indexKiller = Random.Range (0, killersList.Count);

				PhotonCustomValue.SetTeam(killersList[indexKiller], Team.Killer);

				PhotonCustomValue.SetSpawnPosition(killersList[indexKiller], i+1);
				
				killersList.RemoveAt(indexKiller);
			}
			
			//other players go to the team of runners
			
			for (int i = 0; i < killersList.Count; i++) 
			{
				PhotonCustomValue.SetTeam(killersList[i], Team.Runner);
				
				PhotonCustomValue.SetSpawnPosition(killersList[i], i+1);
			}
			
			//update round status
			
			vp_Timer.In (0.2f, delegate() {
				
				// Runs 0.2 seconds after the team assignments: the master broadcasts StartRound
				// and updates the room's round value.
				UpdateRoundStatus (RoundState.StartRound);
				
				PhotonCustomValue.SetRound1(PhotonNetwork.room);
				
			});
			
			//call all
			
			vp_Timer.In (0.5f, delegate() {
				
				// Sent 0.5 seconds after the team assignments, giving the team custom values time
				// to spread before each client's OnCreatePlayer reads them.
				photonView.RPC ("OnCreatePlayer", PhotonTargets.All);
				
			}); 
		}
	}

	/// <summary>
	/// Runs on every client at round start. It fires StartRound, has the master start the
	/// countdown, and spawns the local player by team, where anything other than Runner becomes
	/// Killer. Three seconds later the master runs a win check in case a team is already empty.
	/// </summary>
	[PunRPC]
	void OnCreatePlayer()
	{
		EventSystem.Dispatch ("StartRound");

		OnStartTimer ();

		// Re-arms PhotonCheckPlayers for the new round.
		isFinishRound = false;

		if (PhotonCustomValue.GetTeam (PhotonNetwork.player) == Team.Runner) 
		{
			OnCreateRunner();

			playerTeam = Team.Runner;
		}
		else
		{
			OnCreateKiller ();

			playerTeam = Team.Killer;
		}

		vp_Timer.In (3f, delegate() {

			//check players
			if(PhotonNetwork.isMasterClient)
			{
				OnCheckPlayers();
			}
		});
	}

	void OnPlayRound()
	{	
		UpdateRoundStatus (RoundState.PlayRound);
	}

	/// <summary>
	/// Master only: stops the countdown and fires FinishRound on all clients, then broadcasts
	/// EndRound.
	/// </summary>
	void OnStartFinishRound()
	{
		if (PhotonNetwork.isMasterClient) {

			photonView.RPC("PhotonStopRound", PhotonTargets.All);

			UpdateRoundStatus (RoundState.EndRound);
		}
	}
	
	[PunRPC]
	public void PhotonStopRound()
	{
		// Each client's OnFinishRound listener schedules the next OnStartRound 6 seconds later.
		EventSystem.Dispatch ("FinishRound");
		
		OnFinishTimer ();
	}

	void OnFinishRound()
	{	
		vp_Timer.In (6f, delegate() {
			OnStartRound();
		});
	}

	/// <summary>
	/// Receives the winning team's enum name. Every client counts the round and records a win if
	/// its playerTeam name matches, or a loss if not. A winner with win dance enabled and an active
	/// controller plays a random animation from 0 to 2.
	/// </summary>
	[PunRPC]
	void OnFinishRoundSettings(string team)
	{
		PlayerStatistics.SetRounds1 ();

		isFinishRound = true;

		if (playerTeam.ToString () == team)
		{
			PlayerStatistics.SetWinRounds1();

			if(PlayerPrefsSystem.GetWinDance() && ControllerSystem.instance.SelectController != ControllerSystem.ControllerType.Off)
			{
				ControllerSystem.instance.playerController.PlayAnimation(Random.Range(0, 3));
			}
		}
		else
		{
			PlayerStatistics.SetLostRounds1();
		}
	}
	
	void OnStartTimer()
	{
		if (PhotonNetwork.isMasterClient)
		{
			photonView.RPC ("PhotonOnStartTimer", PhotonTargets.All);
		}
	}
	
	/// <summary>
	/// Every client runs its own one-second tick, but only the master's ticks broadcast the
	/// numbers, so all screens show the master's count.
	/// </summary>
	[PunRPC]
	void PhotonOnStartTimer()
	{
		timeTimer = 3;

		InvokeRepeating ("OnShowTimer", 1f, 1f);

		isTimerStart = true;
	}
	
	void OnShowTimer()
	{		
		if(isTimerStart)
		{
			// Ticks at 1, 2 and 3 seconds show 3, 2 and 1. The tick at 4 seconds finds zero, shows
			// Go, broadcasts PlayRound to switch the state, and stops ticking.
			if(timeTimer == 0)
			{
				if(PhotonNetwork.isMasterClient)
				{
					OnSendUIMainStatus("Go");

					OnEventDispatch("PlayRound");
				}

				CancelInvoke ("OnShowTimer");
			}
			else
			{
				if(PhotonNetwork.isMasterClient)
				{
					OnSendUIMainStatus(timeTimer.ToString());
				}

				timeTimer --;
			}
		}
	}
	
	/// <summary>
	/// Stops the countdown even if it has not reached Go, and resets it for the next round.
	/// </summary>
	void OnFinishTimer()
	{
		isTimerStart = false;

		CancelInvoke ("OnShowTimer");
		
		timeTimer = 3;
	}

	/// <summary>
	/// The win check must run on the master, so other clients forward the request to it by RPC.
	/// </summary>
	public void OnCheckPlayers()
	{
		if(PhotonNetwork.isMasterClient)
		{
			PhotonCheckPlayers();
		}
		else
		{
			photonView.RPC ("PhotonCheckPlayers", PhotonNetwork.masterClient);
		}
	}
	
	[PunRPC]
	public void PhotonCheckPlayers()
	{
		// Once the round has ended, a further disconnect during the 6-second pause declares no
		// second winner.
		if(PhotonNetwork.isMasterClient && !isFinishRound)
		{				
			PhotonPlayer[] players = PhotonNetwork.playerList;
			
			bool isRunner = false;
			bool isKiller = false;
			
			// With no runner left the killers win; otherwise, with no killer left the runners win.
			// When both teams are missing, the killers win.
			for (int i = 0; i < players.Length; i++) 
			{
				if(PhotonCustomValue.GetTeam(players[i]) == Team.Runner)
				{
					isRunner = true;
					break;
				}
			}
			
			for (int i = 0; i < players.Length; i++) 
			{
				if(PhotonCustomValue.GetTeam(players[i]) == Team.Killer)
				{
					isKiller = true;
					break;
				}
			}
			
			//other team is win
			
			if(!isRunner)
			{
				OnWinKillers();
			}
			else if(!isKiller)
			{
				OnWinRunners();
			}
		}
	}
	
	/// <summary>
	/// Announces the winner, ends the round for everyone, then sends each client the winning team
	/// name for its statistics; OnWinRunners does the same for runners.
	/// </summary>
	void OnWinKillers()
	{	
		OnSendUIMainStatus("@", "Killers won");

		OnStartFinishRound ();
		
		photonView.RPC ("OnFinishRoundSettings", PhotonTargets.All, Team.Killer.ToString());
	}
	
	void OnWinRunners()
	{	
		OnSendUIMainStatus("@", "Runners won");

		OnStartFinishRound ();
		
		photonView.RPC ("OnFinishRoundSettings", PhotonTargets.All, Team.Runner.ToString());
	}
	
	/// <summary>
	/// Only the master's calls have an effect. The state is sent as its enum name, to all clients
	/// or, when a player is given, to that player alone.
	/// </summary>
	public void UpdateRoundStatus(RoundState status, PhotonPlayer photonPlayer = null)
	{
		if(PhotonNetwork.isMasterClient)
		{
			if(photonPlayer == null)
			{
				photonView.RPC ("PhotonUpdateRoundStatus", PhotonTargets.All, status.ToString());
			}
			else 
			{			
				photonView.RPC ("PhotonUpdateRoundStatus", photonPlayer, status.ToString());
			}
		}
	}
	
	[PunRPC]
	void PhotonUpdateRoundStatus(string status)
	{
		// Enum.Parse turns the name back into the enum; for example, "PlayRound" becomes
		// RoundState.PlayRound.
		roundState = (RoundState)System.Enum.Parse(typeof(RoundState), status);
	}

	void UpdatePing()
	{
		PhotonCustomValue.UpdatePing (PhotonNetwork.player);
	}

	/// <summary>
	/// A pause starts a 10-second timer. If the app is still paused when it fires, the player exits
	/// through UIPause and outgoing commands are sent at once. Resuming sooner leaves isPause
	/// false, so nothing happens.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{	
		isPause = pauseStatus;
		
		// Only one timer exists at a time; further pause events while it runs only update isPause.
		if (pauseTimer == null) 
		{
			pauseTimer = new System.Timers.Timer();

            pauseTimer.Elapsed += (object sender, System.Timers.ElapsedEventArgs args) => 
			{
				pauseTimer.Stop();
				pauseTimer = null;

				if (isPause) 
				{				
					UIPause.instance.OnExit();

					PhotonNetwork.networkingPeer.SendOutgoingCommands();
				}
            };

			pauseTimer.Interval = 10000;

			pauseTimer.Enabled = true;
		}
	}

	/// <summary>
	/// Fires an EventSystem event on every client, passing the string payload only when it is not
	/// empty.
	/// </summary>
	public void OnEventDispatch(string nameEvent, string obj = "")
	{
		photonView.RPC ("PhotonOnEventDispatch", PhotonTargets.All, nameEvent, obj);
	}

	[PunRPC]
	void PhotonOnEventDispatch(string nameEvent, string obj = "")
	{
		if (string.IsNullOrEmpty (obj)) {
			EventSystem.Dispatch (nameEvent);		
		}
		else
		{
			EventSystem.Dispatch (nameEvent, obj);		
		}
	}

	/// <summary>
	/// Sends p a friend request carrying this player's ID, which the receiver resolves with
	/// PhotonPlayer.Find.
	/// </summary>
	public void OnSendAddFriends(PhotonPlayer p)
	{	
		photonView.RPC ("PhotonOnSendAddFriends", p, PhotonNetwork.player.ID);
	}

	[PunRPC]
	void PhotonOnSendAddFriends(int ID)
	{	
		// Kept so that the Yes and No handlers know whom to answer.
		playerSendFriend = PhotonPlayer.Find (ID);

		UIPopUp.ShowPopUp (playerSendFriend.NickName + " " + Localization.Get("Wants to add you as a friend. Add it") + "?", Localization.Get("No"), 
		                   OnAddFriendsNo, Localization.Get("Yes"), OnAddFriendsYes);
	}

	void OnAddFriendsNo()
	{
		OnSendAnswerAddFriends (false);

		UIPopUp.HidePopUp ();
	}

	/// <summary>
	/// Stores the friend and unlocks the achievement before replying, because the reply clears
	/// playerSendFriend.
	/// </summary>
	void OnAddFriendsYes()
	{
		CrossServiceSystem.OnUnlockAchievementsCompanion ();

		PlayerPrefsSystem.SetFriendsAdd (playerSendFriend.NickName);

		OnSendAnswerAddFriends (true);

		UIPopUp.HidePopUp ();
	}

	void OnSendAnswerAddFriends(bool answer)
	{
		photonView.RPC ("PhotonOnSendAnswerAddFriends", playerSendFriend, answer, PhotonNetwork.player.ID);

		playerSendFriend = null;
	}

	/// <summary>
	/// Runs on the requester: acceptance stores the friend and unlocks the achievement, and
	/// rejection adds the name to the ignore list. Either way, the pending answer is removed.
	/// </summary>
	[PunRPC]
	void PhotonOnSendAnswerAddFriends(bool answer, int ID)
	{
		PhotonPlayer p  = PhotonPlayer.Find (ID);

		if (answer) 
		{
			mShowToast.ShowLabel(p.NickName + " " + Localization.Get("Confirmed friendship"), 4f);

			PlayerPrefsSystem.SetFriendsAdd(p.NickName);
			
			CrossServiceSystem.OnUnlockAchievementsCompanion ();
		} 
		else 
		{
			mShowToast.ShowLabel(p.NickName + " " + Localization.Get("Rejected friendship"), 4f);

			UIPlayers.AddIgnorePlayer(p.NickName);
		}

		UIPlayers.DeleteWaitAnswerPlayer (p.NickName);
	}

	/// <summary>
	/// Master only: the kicked player is told first by RPC, and its connection is closed 0.5
	/// seconds later, leaving time for the message to arrive.
	/// </summary>
	public void OnKickPlayer(PhotonPlayer p)
	{
		if (!PhotonNetwork.isMasterClient) {
			return;		
		}

		vp_Timer.In(0.5f, delegate() {

			PhotonNetwork.CloseConnection(p);
		});

		photonView.RPC ("PhotonOnKickPlayer" , p);	
	}

	[PunRPC]
	void PhotonOnKickPlayer(PhotonMessageInfo info)
	{
		// Ignores kick RPCs that were not sent by the master client.
		if (!info.sender.isMasterClient) {
			return;		
		}

		// Counts the kick, announces it to everyone, and stores a localized notice under the
		// MessageGame key.
		PlayerPrefsSystem.SetKicks1 ();

		OnSendUIStatus (UIColor.TeamColor (PhotonNetwork.player) + " @", false, "kicked from the server");

		PlayerPrefs.SetString ("MessageGame", Localization.Get("You kicked from the server"));
	}

	/// <summary>
	/// Master-only broadcast: every client applies speed, jump force and gravity to its own
	/// first-person controller, sets the main camera's field of view, and stores the voice chat
	/// flag.
	/// </summary>
	public void OnSetGameSettings (float speed, float jump, float gravity, float fishEye, bool voiceChat)
	{
		if(PhotonNetwork.player.isMasterClient)
		{
			photonView.RPC ("PhotonOnSetGameSettings", PhotonTargets.All, speed, jump, gravity, fishEye, voiceChat);	
		}
	}

	[PunRPC]
	void PhotonOnSetGameSettings (float speed, float jump, float gravity, float fishEye, bool voiceChat)
	{
		vp_FPController controller = ControllerSystem.instance.playerController.FPController;

		controller.speed = speed;

		controller.jumpForce = jump;

		controller.gravity = gravity;

		Camera.main.fieldOfView = fishEye;

		this.voiceChat = voiceChat;
	}
	
	
	
	//server only
	public void OnRestartServer()
	{
		// Only the master restarts: it announces 3, 2 and 1 at one-second intervals, then reloads
		// the scene named by SceneList.GetSceneName through OnLoadMap.
		if (!PhotonNetwork.isMasterClient) {
			return;		
		}

		OnSendUIStatus ("@: 3", false, "Reboot the server through");
		
		vp_Timer.In(1f, delegate() {
			OnSendUIStatus ("@: 2", false, "Reboot the server through");
		});
		
		vp_Timer.In(2f, delegate() {
			OnSendUIStatus ("@: 1", false, "Reboot the server through");
		});

		vp_Timer.In(3f, delegate() {
			OnLoadMap (SceneList.GetSceneName ());
		});
	}

	/// <summary>
	/// The master broadcasts the choice so that every client holds nextMap, but only the master
	/// acts on it in OnStartRound.
	/// </summary>
	public void OnSetNextMap(string map)
	{
		if (!PhotonNetwork.isMasterClient) {
			return;		
		}
		
		photonView.RPC ("PhotonSetNextMap", PhotonTargets.All, map);
	}

	[PunRPC]
	void PhotonSetNextMap(string map)
	{
		nextMap = map;
		
		mShowToast.ShowLabel (Localization.Get("Change map in the next round"), 2f);
	}

	/// <summary>
	/// The master saves the map name in the room's custom values, then tells every client to load
	/// it.
	/// </summary>
	public void OnLoadMap(string map)
	{
		if (!PhotonNetwork.isMasterClient) {
			return;		
		}
		
		//save map name
		PhotonCustomValue.SetMapName (PhotonNetwork.room, map);
		
		//send other clients
		photonView.RPC ("PhotonOnLoadMap", PhotonTargets.All, map);
	}

	[PunRPC]
	void PhotonOnLoadMap(string map, PhotonMessageInfo info)
	{
		// A load is accepted only from the master; each client removes its own buffered RPCs and
		// destroys its networked objects before loading.
		if (!info.sender.isMasterClient) {
			return;		
		}

		PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
		
		PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
		
		PhotonNetwork.LoadLevel (map);
	}
	
	/// <summary>
	/// Master only: refuses while another vote is active; otherwise it broadcasts the vote kind as
	/// an int, together with its data.
	/// </summary>
	public void OnAddVote (UIVoteSystem.VoteClass vote, string data)
	{
		if (!PhotonNetwork.isMasterClient) {
			return;		
		}

		if (UIVoteSystem.instance.isActive) {

			mShowToast.ShowLabel (Localization.Get ("Previous votes have not ended"), 1.5f);

			return;
		}

		mShowToast.ShowLabel (Localization.Get ("Voting started"), 2f);

		photonView.RPC ("PhotonOnAddVote", PhotonTargets.All, (int)vote, data);
	}

	[PunRPC]
	void PhotonOnAddVote (int vote, string data, PhotonMessageInfo info)
	{
		// The time left is 15 seconds minus the message's travel time; for example, an RPC stamped
		// 0.3 seconds ago gives 14.7, so late receivers count down from less.
		float time = 15f - (float)(PhotonNetwork.time - info.timestamp);

		UIVoteSystem.instance.AddVote ((UIVoteSystem.VoteClass)vote, time, data);
	}

	/// <summary>
	/// Each client broadcasts its own yes or no, and every client's UIVoteSystem records it.
	/// </summary>
	public void OnUpdateVote(bool Yes)
	{	
		photonView.RPC ("PhotonOnUpdateVote", PhotonTargets.All, Yes);
	}

	[PunRPC]
	void PhotonOnUpdateVote (bool Yes)
	{	
		UIVoteSystem.instance.UpdateVote (Yes);
	}	
}
