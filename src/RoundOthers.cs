/*
 * Adds play-time coins and reports round starts: every 5 seconds during PlayRound, a 360-second
 * budget drops by 5, and at zero it calls SetMoney1(5), shows a toast and starts over.
 */
using UnityEngine;

public class RoundOthers : MonoBehaviour
{
	int timeMoney;

	void Start()
	{
		EventSystem.AddEventListener ("StartRound", OnStartRound);
		
		InvokeRepeating ("OnUpdateMoney", 5f, 5f);

		timeMoney = 6 * 60;
	}

	void OnUpdateMoney()
	{
		if (RoundSystem.instance.roundState == RoundSystem.RoundState.PlayRound) {
			timeMoney-=5;
			
			if(timeMoney <= 0)
			{
				PlayerPrefsSystem.SetMoney1(5);

				mShowToast.ShowLabel(Localization.Get("You have earned") + " 5 " + Localization.Get("Coins").ToLower(), 4f);
			
				timeMoney = 6 * 60;
				}
		}	
	}

	void OnStartRound()
	{
		CrossServiceSystem.OnIncrementAchievementsRounds ();
	}	
}
