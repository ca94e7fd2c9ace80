/*
 * Holds two static lists of player names that last across scenes; a name can be added to the
 * ignore list, even twice, and removed from the waiting list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPlayers : MonoBehaviour
{
	public static List<string> ignorePlayers = new List<string>();

	public static List<string> waitAnswerPlayers = new List<string>();

	public static void AddIgnorePlayer(string name)
	{
		ignorePlayers.Add(name);
	}

	public static void DeleteWaitAnswerPlayer(string name)
	{
		waitAnswerPlayers.Remove(name);
	}
}
