/*
 * Static helpers that pass stat updates on: kills and deaths go both to the local player's Photon
 * custom values and to PlayerPrefsSystem, while rounds, won rounds, lost rounds and kicks go only
 * to PlayerPrefsSystem.
 */
using UnityEngine;

public class PlayerStatistics
{
	public static void SetKills1()
	{
		PhotonCustomValue.SetKills1(PhotonNetwork.player);
		
		PlayerPrefsSystem.SetKills1();
	}

	public static void SetDeath1()
	{		
		PhotonCustomValue.SetDeaths1(PhotonNetwork.player);
		
		PlayerPrefsSystem.SetDeath1();
	}
	
	public static void SetRounds1()
	{			
		PlayerPrefsSystem.SetRounds1();
	}
	
	public static void SetWinRounds1()
	{			
		PlayerPrefsSystem.SetWinRounds1();
	}
	
	public static void SetLostRounds1()
	{	
		PlayerPrefsSystem.SetLostRounds1();
	}

	public static void SetKicks1()
	{	
		PlayerPrefsSystem.SetKicks1();
	}
}
