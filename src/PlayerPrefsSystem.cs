/*
 * Keeps the local player's totals and settings in PlayerPrefs. Each Set...1 method adds to a
 * stored int, starting from 0 when the key is missing. Booleans are stored as the ints 1 and 0,
 * each with its own default, and sensitivity defaults to 0.3 on both axes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerPrefsSystem
{
	static void Add(string key, int value)
	{
		// SetMoney1(50) on a stored 120 writes 170; a negative amount subtracts.
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + value);
	}

	public static void SetKills1()
	{
		Add("Kills", 1);
	}

	public static void SetDeath1()
	{
		Add("Deaths", 1);
	}

	public static void SetRounds1()
	{
		Add("Rounds", 1);
	}

	public static void SetWinRounds1()
	{
		Add("WinRounds", 1);
	}

	public static void SetLostRounds1()
	{
		Add("LostRounds", 1);
	}

	public static void SetKicks1()
	{
		Add("Kicks", 1);
	}

	public static void SetMoney1(int money)
	{
		Add("Money", money);
	}

	public static bool GetWinDance()
	{
		return GetBool("WinDance", true);
	}

	public static bool GetTPSCamera()
	{
		return GetBool("TPSCamera", false);
	}

	public static bool GetSkybox()
	{
		return GetBool("Skybox", true);
	}

	public static bool GetChat()
	{
		return GetBool("Chat", true);
	}

	public static Vector2 GetSensitivity()
	{
		return new Vector2(PlayerPrefs.GetFloat("SensitivityX", 0.3f), PlayerPrefs.GetFloat("SensitivityY", 0.3f));
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		// Any stored int other than 1 reads as false, so 2 counts as false.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static void SetFriendsAdd(string name)
	{
		// Friends are kept as one string joined by newlines. RemoveEmptyEntries makes a missing or
		// empty value give an empty list instead of one blank name.
		List<string> friends = new List<string>(PlayerPrefs.GetString("Friends", "").Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries));

		// A name already in the list is not added again, and the string is rewritten only when the
		// list grows.
		if (!friends.Contains(name))
		{
			friends.Add(name);

			PlayerPrefs.SetString("Friends", string.Join("\n", friends.ToArray()));
		}
	}
}
