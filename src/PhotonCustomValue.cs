/*
 * Reads and writes custom properties of a player or room, one key per call, by wrapping the key
 * and value in a one-entry Hashtable. Kills, Deaths and Round are read-modify-write counters: the
 * current value, or 0 if absent, plus one is written back. Team is stored as the int of
 * RoundSystem.Team.
 */
using UnityEngine;
using System.Collections;

public class PhotonCustomValue
{
	static Hashtable Value(string key, object value)
	{
		Hashtable properties = new Hashtable();

		properties[key] = value;

		return properties;
	}

	static int GetInt(Hashtable properties, string key)
	{
		// A missing key reads as 0, so a player with no team gives (RoundSystem.Team)0. A stored
		// value that is not an int throws InvalidCastException on the cast.
		return properties[key] == null ? 0 : (int)properties[key];
	}

	public static void SetKills1(PhotonPlayer player)
	{
		// If Kills is 2, this writes 3; if Kills is absent, it writes 1.
		player.SetCustomProperties(Value("Kills", GetInt(player.CustomProperties, "Kills") + 1));
	}

	public static void SetDeaths1(PhotonPlayer player)
	{
		player.SetCustomProperties(Value("Deaths", GetInt(player.CustomProperties, "Deaths") + 1));
	}

	public static void SetTeam(PhotonPlayer player, RoundSystem.Team team)
	{
		player.SetCustomProperties(Value("Team", (int)team));
	}

	public static RoundSystem.Team GetTeam(PhotonPlayer player)
	{
		return (RoundSystem.Team)GetInt(player.CustomProperties, "Team");
	}

	public static void SetSpawnPosition(PhotonPlayer player, int position)
	{
		player.SetCustomProperties(Value("SpawnPosition", position));
	}

	public static int GetSpawnPosition(PhotonPlayer player)
	{
		return GetInt(player.CustomProperties, "SpawnPosition");
	}

	public static void UpdatePing(PhotonPlayer player)
	{
		player.SetCustomProperties(Value("Ping", PhotonNetwork.GetPing()));
	}

	public static void SetRound1(Room room)
	{
		room.SetCustomProperties(Value("Round", GetInt(room.CustomProperties, "Round") + 1));
	}

	public static void SetMapName(Room room, string map)
	{
		room.SetCustomProperties(Value("MapName", map));
	}
}
