// Stand-in for Photon PUN and its server: one client in this process. RPCs to all or to this player run at once, those
// to another player are kept in `sent`. JoinRoom, Join, Leave, SetMasterClient and Receive play the server and others.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum PhotonTargets { All }
public class PunRPC : System.Attribute { }
public class PhotonMessageInfo { public double timestamp; public PhotonPlayer sender; }
public class NetworkingPeer { public void SendOutgoingCommands() { } }
public class Room
{
	public Hashtable CustomProperties = new();
	public void SetCustomProperties(Hashtable properties) => PhotonNetwork.Merge(CustomProperties, properties);
}
public class PhotonPlayer
{
	public int ID;
	public string NickName;
	public Hashtable CustomProperties = new();
	public bool isMasterClient => PhotonNetwork.masterClient == this;
	public void SetCustomProperties(Hashtable properties) => PhotonNetwork.Merge(CustomProperties, properties);
	public static PhotonPlayer Find(int ID) => PhotonNetwork.playerList.FirstOrDefault(p => p.ID == ID);
}
public class PhotonView : MonoBehaviour
{
	public PhotonPlayer owner;
	public bool isMine => owner == PhotonNetwork.player;
	/// <summary>
	/// Runs only on this client, at once, and ignores the target; in PUN, PhotonTargets.All also
	/// sends the call to every other player.
	/// </summary>
	public void RPC(string method, PhotonTargets target, params object[] args) => Run(method, PhotonNetwork.player, args);
	public void RPC(string method, PhotonPlayer target, params object[] args)
	{
		if (target == PhotonNetwork.player) Run(method, target, args);
		else PhotonNetwork.sent.Add((target, method, args));
	}
	internal void Run(string method, PhotonPlayer sender, object[] args)
	{
		var info = new PhotonMessageInfo { timestamp = PhotonNetwork.time, sender = sender };
		foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, method, args, info);
	}
}
namespace Photon { public class MonoBehaviour : UnityEngine.MonoBehaviour { public PhotonView photonView => GetComponent<PhotonView>(); } }
public static class PhotonNetwork
{
	public static bool connected, isMessageQueueRunning;
	public static PhotonPlayer player, masterClient;
	public static Room room;
	public static NetworkingPeer networkingPeer = new();
	public static int ping;
	public static List<PhotonPlayer> players = new();
	public static List<(PhotonPlayer to, string method, object[] args)> sent = new();
	public static PhotonPlayer[] playerList => players.ToArray();
	public static bool isMasterClient => room != null && player == masterClient;
	public static double time => Time.time;
	public static int GetPing() => ping;
	internal static void Merge(Hashtable to, Hashtable from) { foreach (DictionaryEntry e in from) to[e.Key] = e.Value; }
	/// <summary>
	/// Loads no prefab and only makes an empty object with a view owned by this player; PUN builds
	/// the named prefab from Resources on every client.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		var go = new GameObject(prefabName);
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.AddComponent<PhotonView>().owner = player;
		return go;
	}
	// Closing a player's connection makes it leave the room.
	public static void CloseConnection(PhotonPlayer kicked) => Leave(kicked);
	/// <summary>
	/// Both do nothing here; in PUN they remove the player's buffered RPCs and destroy its
	/// networked objects.
	/// </summary>
	public static void RemoveRPCs(PhotonPlayer target) { }
	public static void DestroyPlayerObjects(PhotonPlayer target) { }
	public static void LoadLevel(string level) => Application.LoadLevel(level);
	public static void LeaveRoom() { room = null; masterClient = null; players.Clear(); }
	public static void JoinRoom(string nickName)
	{
		connected = true;
		player = masterClient = new PhotonPlayer { ID = 1, NickName = nickName };
		players = new() { player };
		room = new Room();
		sent.Clear();
	}
	public static PhotonPlayer Join(string nickName)
	{
		var p = new PhotonPlayer { ID = players.Max(o => o.ID) + 1, NickName = nickName };
		players.Add(p);
		Engine.Broadcast("OnPhotonPlayerConnected", p);
		return p;
	}
	public static void Leave(PhotonPlayer p)
	{
		players.Remove(p);
		if (p == masterClient) SetMasterClient(players[0]);
		Engine.Broadcast("OnPhotonPlayerDisconnected", p);
	}
	public static void SetMasterClient(PhotonPlayer p) { masterClient = p; Engine.Broadcast("OnMasterClientSwitched", p); }
	public static void Receive(PhotonView view, string method, PhotonPlayer sender, params object[] args) => view.Run(method, sender, args);
}
