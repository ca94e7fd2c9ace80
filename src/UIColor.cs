/*
 * Wraps a player's nick name in an NGUI color tag chosen by the team's int value, which indexes
 * the array, and closes it with [-].
 */
using UnityEngine;

public class UIColor
{
	//by team: dead, runner, killer
	static string[] teamColors = { "[999999]", "[00ff00]", "[ff0000]" };

	public static string TeamColor(PhotonPlayer player)
	{
		return teamColors[(int)PhotonCustomValue.GetTeam(player)] + player.NickName + "[-]";
	}
}
