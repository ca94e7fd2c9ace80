/*
 * Drives the example game headlessly through its scene and checks the round flow, team split,
 * chat, friends, kicks, votes, settings, camera, combat and triggers by reading console text,
 * PlayerPrefs and Photon state. The constructor resets every process-wide store the tests touch
 * and starts the scene fresh as master, so each test begins from the same state. Time passes only
 * through Engine.Run, apart from the pause test, which sleeps in real time. Shared statics and the
 * redirected console are why the assembly turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Team = RoundSystem.Team;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's scene as master; what the labels show is read from the console.
public class GameTests
{
	/// <summary>
	/// Collects everything written to the console, which is where labels, toasts, pop-ups and chat
	/// lines appear.
	/// </summary>
	StringWriter shown = new StringWriter();

	RoundSystem round;

	PlayerController player;

	PhotonPlayer me;

	public GameTests()
	{
		// Console.SetOut is process-wide, so each new test instance points it at its own writer
		// before anything in the scene prints.
		Console.SetOut(shown);
		// PlayerPrefs and the CrossServiceSystem counters are static and would otherwise carry
		// kills, rounds and unlocked achievements from one test into the next.
		PlayerPrefs.DeleteAll();
		CrossServiceSystem.unlocked.Clear();
		CrossServiceSystem.rounds = 0;
		Example.Start();
		// One frame lets the started scene set up before its instances are read below.
		Engine.Run(Engine.frame);
		round = RoundSystem.instance;
		player = ControllerSystem.instance.playerController;
		me = PhotonNetwork.player;
	}

	string Shown => shown.ToString();

	/// <summary>
	/// Looks through every RPC recorded so far, so a true result means the call went out at any
	/// earlier point in the test.
	/// </summary>
	static bool Sent(PhotonPlayer to, string method) => PhotonNetwork.sent.Any(s => s.to == to && s.method == method);

	static Team TeamOf(PhotonPlayer p) => PhotonCustomValue.GetTeam(p);

	/// <summary>
	/// Goes through the chat's own submit path rather than calling into the round directly, so
	/// filtering, emotes and colouring all run.
	/// </summary>
	static void Submit(string text)
	{
		UIChat.instance.targetInput.value = text;
		UIChat.instance.OnSubmit();
	}

	// a guest joins and the round is played up to its "Go"
	static PhotonPlayer PlayRound()
	{
		PhotonPlayer guest = PhotonNetwork.Join("Guest");
		// Seventeen seconds covers the wait, the 3-2-1 countdown and the "Go" once a second player
		// is present.
		Engine.Run(17f);
		return guest;
	}

	[Fact]
	public void RoundGoesFromWaitingToTheWinnersAndTheNextRound()
	{
		PhotonPlayer guest = PlayRound();
		Assert.Contains("[MainStatus] 3\n[MainStatus] 2\n[MainStatus] 1\n[MainStatus] Go\n", Shown);
		Assert.Equal(RoundSystem.RoundState.PlayRound, round.roundState);
		// Sorting both teams makes the check pass whichever of the two players drew the killer
		// role.
		Assert.Equal(new[] { Team.Killer, Team.Runner }, new[] { TeamOf(guest), TeamOf(me) }.OrderByDescending(t => t));
		Transform spawn = TeamOf(me) == Team.Runner ? round.spawnRunners : round.spawnDeaths;
		Assert.Equal(spawn.FindChild("1").position, player.transform.position);
		string winners = TeamOf(guest) == Team.Killer ? "Runners won" : "Killers won";
		// With only two players, the guest leaving ends the round in favour of the side that
		// stays, so both Rounds and WinRounds become 1.
		PhotonNetwork.Leave(guest);
		Assert.EndsWith("[MainStatus] " + winners + "\n", Shown);
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("Rounds"), PlayerPrefs.GetInt("WinRounds")));
		Assert.StartsWith("anim_", player.animator.state);
		// After six more seconds the round is back to waiting for players and the room's "Round"
		// counter reads 1.
		Engine.Run(6f);
		Assert.Equal(RoundSystem.RoundState.WaitPlayer, round.roundState);
		Assert.Equal(1, PhotonNetwork.room.CustomProperties["Round"]);
	}

	[Theory]
	[InlineData(8, false, 1)]
	[InlineData(9, false, 2)]
	[InlineData(6, true, 3)]
	public void KillersAreOneUpToEightPlayersTwoAboveAndHalfInPvpArena(int players, bool pvpArena, int killers)
	{
		round.pvpArena = pvpArena;
		// The loop starts at 1 because the local player already counts as one. For example, 9
		// players gives 2 killers, while 6 in the pvp arena gives half, 3.
		for (int i = 1; i < players; i++)
			PhotonNetwork.Join("Guest" + i);
		// Thirteen seconds is enough for teams to be assigned, earlier than the 17 a full start
		// needs.
		Engine.Run(13f);
		Assert.Equal(killers, PhotonNetwork.playerList.Count(p => TeamOf(p) == Team.Killer));
	}

	[Fact]
	public void JoinLeaveAndMasterSwitchAreTold()
	{
		PhotonPlayer guest = PhotonNetwork.Join("Guest");
		// The name is wrapped in a colour code and the [-] reset tag, which chat labels interpret.
		Assert.EndsWith("[999999]Guest[-] Connect\n", Shown);
		Assert.True(Sent(guest, "PhotonUpdateRoundStatus"));
		// Handing master to the guest and then removing it gives master back to the local player,
		// which brings up the administrator toast.
		PhotonNetwork.SetMasterClient(guest);
		PhotonNetwork.Leave(guest);
		Assert.Contains("[Toast] Player Became a server administrator\n", Shown);
		Assert.Contains("Guest[-] Disconnect\n", Shown);
	}

	[Fact]
	public void ChatLinesGoToAllInTeamColorStackAndVanishAfterEightSeconds()
	{
		UIChat chat = UIChat.instance;
		Submit("hello");
		Engine.Run(1f);
		Submit("[ff0000]again");
		// The user's own "[ff0000]" tag is removed and the sender's team colour is used instead.
		Assert.EndsWith("] [00ff00]Player[-]: again\n", Shown);
		// The newer line sits at zero and the older one moves down 20 units.
		Assert.Equal(Vector3.down * 20, chat.labels[0].localPosition);
		Assert.Equal(Vector3.zero, chat.labels[1].localPosition);
		// Nine seconds in total have now passed, so both lines, sent at 0 s and 1 s, are more than
		// eight seconds old.
		Engine.Run(8f);
		Assert.Empty(chat.labels);
		Submit("reused");
		// Two labels went back to the pool and "reused" took one, which leaves exactly one.
		Assert.Single(chat.pool);
	}

	[Fact]
	public void ChatMasksBadWordsPlaysEmotesFocusesOnItsKeyAndShowsNothingWhenOff()
	{
		Input.buttonsDown.Add("Chat");
		Engine.Run(Engine.frame);
		Assert.True(UIChat.instance.targetInput.isSelected);
		Submit("you SHIT");
		Submit("shit");
		// A second bad word unlocks nothing more, so the achievement list holds one entry.
		Assert.Equal(new[] { "BadWord" }, CrossServiceSystem.unlocked);
		Assert.Contains("[00ff00]Player[-]: you ****\n", Shown);
		Submit("#anim_4");
		Assert.Equal("anim_4", player.animator.state);
		// Text after the emote tag does not stop the emote from playing.
		Submit("#anim_2 hi");
		Assert.Equal("anim_2", player.animator.state);
		PlayerPrefsSystem.SetBool("Chat", false);
		EventSystem.Dispatch("SaveSettings");
		Submit("hidden");
		Assert.DoesNotContain("hidden", Shown);
	}

	[Fact]
	public void FriendRequestIsAnsweredByThePopUpsButtonsAndFriendsDoNotRepeat()
	{
		PhotonPlayer guest = PhotonNetwork.Join("Guest");
		PhotonNetwork.Receive(round.photonView, "PhotonOnSendAddFriends", guest, guest.ID);
		Assert.Contains("[PopUp] Guest Wants to add you as a friend. Add it?\n", Shown);
		// Button2 is the accept button; the answer sent back is true and the Companion achievement
		// unlocks.
		GameObject.Find("Button2").SendMessage("OnClick");
		Assert.Null(GameObject.Find("PopUp"));
		Assert.Equal(new[] { "Companion" }, CrossServiceSystem.unlocked);
		Assert.Contains(PhotonNetwork.sent, s => s.method == "PhotonOnSendAnswerAddFriends" && (bool)s.args[0]);
		PhotonNetwork.Receive(round.photonView, "PhotonOnSendAnswerAddFriends", guest, true, guest.ID);
		Assert.EndsWith("[Toast] Guest Confirmed friendship\n", Shown);
		Assert.Equal("Guest", PlayerPrefs.GetString("Friends"));
		// A rejection from a player we are still waiting on moves that name into the ignore list
		// and empties the wait list.
		UIPlayers.waitAnswerPlayers.Add("Guest");
		PhotonNetwork.Receive(round.photonView, "PhotonOnSendAnswerAddFriends", guest, false, guest.ID);
		Assert.EndsWith("[Toast] Guest Rejected friendship\n", Shown);
		Assert.Contains("Guest", UIPlayers.ignorePlayers);
		Assert.Empty(UIPlayers.waitAnswerPlayers);
	}

	[Fact]
	public void MasterKicksAndTheKickedClientCountsIt()
	{
		PhotonPlayer guest = PhotonNetwork.Join("Guest");
		round.OnKickPlayer(guest);
		Assert.True(Sent(guest, "PhotonOnKickPlayer"));
		Engine.Run(0.5f);
		Assert.DoesNotContain(guest, PhotonNetwork.playerList);
		PhotonPlayer master = PhotonNetwork.Join("Master");
		// Arrives before "Master" holds master, so it is ignored; the single Kicks count below
		// comes from the second receive.
		PhotonNetwork.Receive(round.photonView, "PhotonOnKickPlayer", master);
		PhotonNetwork.SetMasterClient(master);
		// No longer master, so this kick request sends nothing.
		round.OnKickPlayer(master);
		Assert.False(Sent(master, "PhotonOnKickPlayer"));
		PhotonNetwork.Receive(round.photonView, "PhotonOnKickPlayer", master);
		Assert.Equal(1, PlayerPrefs.GetInt("Kicks"));
		Assert.EndsWith("[00ff00]Player[-] kicked from the server\n", Shown);
		Assert.Equal("You kicked from the server", PlayerPrefs.GetString("MessageGame"));
	}

	[Fact]
	public void GameSettingsOfTheMasterReachTheControllerAndCamera()
	{
		vp_FPController controller = player.FPController;
		round.OnSetGameSettings(8f, 5f, -20f, 90f, true);
		Assert.Equal((8f, 5f, -20f, 90f, true), (controller.speed, controller.jumpForce, controller.gravity, Camera.main.fieldOfView, round.voiceChat));
		PhotonNetwork.SetMasterClient(PhotonNetwork.Join("Guest"));
		// Coming from a client that is no longer master, these settings are dropped and speed
		// stays at 8.
		round.OnSetGameSettings(1f, 1f, 1f, 1f, false);
		Assert.Equal(8f, controller.speed);
	}

	[Fact]
	public void NextMapLoadsAtTheNextRound()
	{
		round.OnSetNextMap("Forest");
		Assert.Contains("[Toast] Change map in the next round\n", Shown);
		// A map-load request from a client that is not master does not replace the queued
		// "Forest", which only loads when the next round starts.
		PhotonNetwork.Receive(round.photonView, "PhotonOnLoadMap", PhotonNetwork.Join("Guest"), "Desert");
		PhotonPlayer guest = PlayRound();
		Assert.Equal(Team.Dead, TeamOf(guest));
		Assert.Equal("Forest", Application.loadedLevelName);
		Assert.Equal("Forest", PhotonNetwork.room.CustomProperties["MapName"]);
	}

	[Fact]
	public void RestartCountsDownAndReloadsTheLevel()
	{
		round.OnRestartServer();
		// Two seconds into the reboot countdown the label reads 1; the reload follows one second
		// later.
		Engine.Run(2f);
		Assert.EndsWith("Reboot the server through: 1\n", Shown);
		Engine.Run(1f);
		Assert.Null(GameObject.Find("Round"));
		// The reloaded map is the one named "Round", while the scene's "Round" object has gone.
		Assert.Equal("Round", PhotonNetwork.room.CustomProperties["MapName"]);
	}

	[Fact]
	public void VoteIsRefusedWhileOneRunsAndOnlyMoreYesRunsIt()
	{
		PhotonPlayer guest = PhotonNetwork.Join("Guest");
		round.OnAddVote(UIVoteSystem.VoteClass.Kick, guest.ID.ToString());
		Assert.Contains("[Toast] Voting started\n[Vote] Kick Guest?\n", Shown);
		round.OnAddVote(UIVoteSystem.VoteClass.NextMap, "Forest");
		// Only one vote can run at a time, so this NextMap request is refused.
		Assert.EndsWith("[Toast] Previous votes have not ended\n", Shown);
		round.OnUpdateVote(true);
		round.OnUpdateVote(true);
		round.OnUpdateVote(false);
		// The vote window is about 15 s. Two yes against one no passes, and the extra 0.5 s is the
		// kick delay seen in the kick test.
		Engine.Run(15.5f);
		Assert.DoesNotContain(guest, PhotonNetwork.playerList);
		round.OnAddVote(UIVoteSystem.VoteClass.NextMap, "Forest");
		round.OnUpdateVote(true);
		// One yes and one no is a tie, which does not pass, so no map change is announced.
		round.OnUpdateVote(false);
		Engine.Run(15f);
		Assert.False(UIVoteSystem.instance.isActive);
		Assert.DoesNotContain("Change map", Shown);
	}

	[Fact]
	public void StillPausedAfterTenSecondsExitsToTheMenu()
	{
		Engine.Broadcast("OnApplicationPause", true);
		// The test sleeps in real time rather than advancing Engine time, then runs one frame so
		// the pause check can act.
		Thread.Sleep(10500);
		Engine.Run(Engine.frame);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Null(PhotonNetwork.room);
	}

	[Fact]
	public void PingGoesIntoThePlayersPropertiesEveryThreeSeconds()
	{
		PhotonNetwork.ping = 42;
		// At 2.9 s nothing has been written yet; the next frame crosses 3 s and stores the ping.
		Engine.Run(2.9f);
		Assert.Null(me.CustomProperties["Ping"]);
		Engine.Run(Engine.frame);
		Assert.Equal(42, me.CustomProperties["Ping"]);
		PhotonNetwork.ping = 60;
		Engine.Run(3f);
		Assert.Equal(60, me.CustomProperties["Ping"]);
	}

	[Fact]
	public void SixMinutesOfPlayEarnFiveCoinsAndRoundStartCountsTheAchievement()
	{
		PlayRound();
		Assert.Equal(1, CrossServiceSystem.rounds);
		// 360 s is six minutes of play, which gives 5 coins.
		Engine.Run(360f);
		Assert.Equal(5, PlayerPrefs.GetInt("Money"));
		Assert.Contains("[Toast] You have earned 5 coins\n", Shown);
	}

	[Fact]
	public void TpsSettingSwitchesTheViewAndThePitchIsClampedAtSensitivitySpeed()
	{
		TPSCamera tps = GameObject.Find("TPSCamera").GetComponent<TPSCamera>();
		PlayerPrefsSystem.SetBool("TPSCamera", true);
		PlayerPrefsSystem.SetBool("Skybox", false);
		PlayerPrefs.SetFloat("SensitivityX", 0.5f);
		EventSystem.Dispatch("SaveSettings");
		Engine.Run(Engine.frame);
		Assert.True(tps.isActive && tps.mCamera.enabled && !tps.fpsCamera.enabled && !tps.weaponCamera.activeSelf && !tps.fpsShowName.enabled);
		Assert.Equal(CameraClearFlags.Color, tps.mCamera.clearFlags);
		Input.axes["Mouse Y"] = -1f;
		Engine.Run(Engine.frame);
		// One frame with the mouse Y axis at -1 tilts the camera to 4 degrees, and another second
		// of input stops the pitch at 25.
		Assert.Equal(4f, tps.transform.eulerAngles.x, 3);
		Engine.Run(1f);
		Assert.Equal(25f, tps.transform.eulerAngles.x);
		PlayerPrefsSystem.SetBool("TPSCamera", false);
		EventSystem.Dispatch("SaveSettings");
		Assert.True(!tps.isActive && !tps.mCamera.enabled && tps.fpsCamera.enabled && tps.weaponCamera.activeSelf);
	}

	[Fact]
	public void AttackKillsOnlyAPlayerOfTheOtherTeamAndDeathMakesASpectator()
	{
		PhotonPlayer guest = PhotonNetwork.Join("Guest");
		PhotonCustomValue.SetTeam(guest, Team.Runner);
		// Builds a guest body with an owner, a controller and a collider placed 3 units ahead,
		// where the attack can reach it.
		GameObject target = new GameObject("GuestPlayer");
		target.AddComponent<PhotonView>().owner = guest;
		target.AddComponent<PlayerController>();
		target.AddComponent<Collider>().transform.position = new Vector3(0f, 0f, 3f);
		EventSystem.Dispatch("TPSCameraAttack");
		// Both players are still runners here, so the attack sends no damage.
		Assert.False(Sent(guest, "Damage"));
		PhotonCustomValue.SetTeam(me, Team.Killer);
		EventSystem.Dispatch("TPSCameraAttack");
		Assert.True(Sent(guest, "Damage"));
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("Kills"), (int)me.CustomProperties["Kills"]));
		PhotonCustomValue.SetTeam(me, Team.Runner);
		PhotonCustomValue.SetTeam(guest, Team.Killer);
		// 100 damage from a killer kills the local runner. It becomes a spectator on the camera
		// controller, and with no runner left the killers win.
		PhotonNetwork.Receive(player.photonView, "Damage", guest, 100);
		Assert.Equal(1, PlayerPrefs.GetInt("Deaths"));
		Assert.Equal(ControllerSystem.ControllerType.Camera, ControllerSystem.instance.SelectController);
		Assert.EndsWith("[MainStatus] Killers won\n", Shown);
	}

	[Fact]
	public void TriggersMoveThePlayerOfTheCurrentClassAndTeleportDamagesIt()
	{
		TriggerPosition trigger = new GameObject("Trigger").AddComponent<TriggerPosition>();
		trigger.target = round.spawnDeaths;
		// A collider without the player does not move the player.
		trigger.gameObject.SendMessage("OnTriggerEnter", new GameObject("Other").AddComponent<Collider>());
		Assert.NotEqual(Vector3.zero, player.transform.position);
		trigger.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		Assert.Equal(Vector3.zero, player.transform.position);
		TriggerTeleport teleport = trigger.gameObject.AddComponent<TriggerTeleport>();
		teleport.target = round.spawnRunners.FindChild("2");
		// The teleport component acts on the same enter event, placing the player on spawn point 2
		// and leaving its health at 90.
		trigger.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		Assert.Equal((teleport.target.position, 90), (player.transform.position, player.health));
	}

	[Fact]
	public void FireButtonIsRedOnEnterAndWhiteOnExitOrWhenDisabled()
	{
		TweenColor color = TweenColor.Begin(GameObject.Find("Fire"), 0f, Color.white);
		UIButtonFireColor.OnButtonEnter();
		Assert.Equal(Color.red, color.value);
		UIButtonFireColor.OnButtonExit();
		Assert.Equal(Color.white, color.value);
		UIButtonFireColor.OnButtonEnter();
		// Disabling the button while it is red resets it to white.
		color.gameObject.SetActive(false);
		Assert.Equal(Color.white, color.value);
	}
}
