/*
 * Runs one vote at a time. AddVote resets the counts, shows the question and starts a timer, and
 * UpdateVote counts answers. When the timer ends, the label hides and the master client acts on a
 * yes majority. For a kick, data holds the player's ID as text, and the label shows that player's
 * nick name.
 */
using UnityEngine;

public class UIVoteSystem : MonoBehaviour
{
	public enum VoteClass
	{
		Kick,
		NextMap,
		Restart
	}

	public bool isActive;

	public static UIVoteSystem instance;

	VoteClass voteClass;

	string voteData;

	int yes;

	int no;

	UILabel label;

	void Awake()
	{
		instance = this;

		label = GetComponent<UILabel>();
	}

	public void AddVote(VoteClass vote, float time, string data)
	{
		isActive = true;

		voteClass = vote;

		voteData = data;

		yes = 0;

		no = 0;

		string text = vote == VoteClass.Kick ? PhotonPlayer.Find(int.Parse(data)).NickName : data;

		label.text = Localization.Get(vote.ToString()) + " " + text + "?";

		gameObject.SetActive(true);

		vp_Timer.In(time, OnFinishVote);
	}

	public void UpdateVote(bool Yes)
	{
		if (Yes)
		{
			yes++;
		}
		else
		{
			no++;
		}
	}

	void OnFinishVote()
	{
		isActive = false;

		gameObject.SetActive(false);

		// Ties fail: 3 yes and 3 no does nothing. Clients other than the master only hide the
		// label.
		if (!PhotonNetwork.isMasterClient || yes <= no)
		{
			return;
		}

		switch (voteClass)
		{
			case VoteClass.Kick:
				RoundSystem.instance.OnKickPlayer(PhotonPlayer.Find(int.Parse(voteData)));
				break;
			case VoteClass.NextMap:
				RoundSystem.instance.OnSetNextMap(voteData);
				break;
			case VoteClass.Restart:
				RoundSystem.instance.OnRestartServer();
				break;
		}
	}
}
