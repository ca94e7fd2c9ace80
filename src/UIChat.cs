/*
 * Chat panel: submitted text is filtered and then either plays an #anim_ command or goes to
 * RoundSystem for broadcast. Received lines become labels stacked by height, taken from a pool and
 * returned to it 8 seconds later. Nothing is shown while chat is disabled in the settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChat : MonoBehaviour 
{
	public List<Transform> labels = new List<Transform>();
	
	public List<Transform> pool = new List<Transform>();
	
	public GameObject target;
	
	public Transform parent;
	
	public UIInput targetInput;
	
	public static UIChat instance;

	bool isChat = true;
	
	void Start () 
	{	
		instance = this;
	
		EventSystem.AddEventListener ("SaveSettings", OnSetSettings);

		OnSetSettings ();
	}
	
	void Update () 
	{
		if (qInput.GetKeyDown ("Chat") && !UICamera.inputHasFocus) 
		{
			UICamera.selectedObject = targetInput.gameObject;
		}
	}
	
	int maxBan;

	public void OnSubmit()
	{
		string text = targetInput.value;

		text = text.Replace ("\n", string.Empty);

		// The bad-word achievement unlocks at most once, tracked by the GPGBadWord flag.
		if (!PlayerPrefsSystem.GetBool ("GPGBadWord", false) && BadWordSystem.Contains (text)) {

			CrossServiceSystem.OnUnlockAchievementsBadWord ();

			PlayerPrefsSystem.SetBool ("GPGBadWord", true);
		}

		text = BadWordSystem.Replace (text);

		if (!string.IsNullOrEmpty (text)) {
			targetInput.value = string.Empty;
			
			targetInput.isSelected = false; 
	
			if (text.Contains ("#anim_0") 
			 || text.Contains ("#anim_1") 
			 || text.Contains ("#anim_2") 
			 || text.Contains ("#anim_3") 
			 || text.Contains ("#anim_4") 
			 || text.Contains ("#anim_5")) {
				
				// The digit right after "#anim_" picks the animation; for example, "hi #anim_3"
				// plays animation 3 and nothing is sent to chat.
				ControllerSystem.instance.playerController.PlayAnimation (int.Parse (text [text.IndexOf ("#anim_") + 6].ToString ()));
			
			} else {
			
				RoundSystem.instance.OnSendChat (text);
			}
		}
	}

	Transform t;

	GameObject go;

	public void OnNewLine(string text)
	{
		if (!isChat)
			return;

		t = null;

		if(pool.Count == 0)
		{		
			go = (GameObject)Instantiate(target, Vector3.zero, Quaternion.identity);
			
			t = go.transform;

			t.gameObject.SetActive(true);
			
			t.parent = parent;
			
			t.localScale = Vector3.one;
			
			t.localPosition = Vector3.left * 300;
			
		}
		else
		{			
			t = pool[0];
			
			t.localPosition = Vector3.left * 300;
			
			pool.RemoveAt(0);

			t.gameObject.SetActive(true);
		}
		
		UILabel uiLabel = t.GetComponent<UILabel>();
		
		uiLabel.text = text;

		uiLabel.supportEncoding = true;
	
		t.name = "Chat_" + (int)Time.time;
		
		labels.Add (t);
		
		List<int> heightList = new List<int>();
		
		// heightList holds heights newest first. Each label is placed below the heights of all
		// newer labels, so with heights A (oldest), B and C, A moves down by C+B, B by C, and C
		// stays at 0.
		for (int i = 0; i < labels.Count; i++) 
		{	
			int height = labels[labels.Count - i - 1].GetComponent<UILabel>().height;
			
			heightList.Add(height);
		}
	
		for (int i = 0; i < labels.Count; i++) 
		{
			int heightAll = 0;
			
			for (int j = 0; j < heightList.Count - i - 1; j++) 
			{
				heightAll += heightList[j];
			}
		
			Vector3 position = Vector3.down * heightAll;
			
			labels[i].localPosition = position;
		}
		
		Transform element = t;
		
		// Each label is hidden after 8 seconds and goes back to the pool; element holds this label
		// because the next message overwrites t.
		vp_Timer.In (8f, delegate() {
			
			element.gameObject.SetActive(false);
			
			labels.Remove(element);
			
			pool.Add(element);
			
		}, null);
	}
	
	void OnSetSettings()
	{
		isChat = PlayerPrefsSystem.GetChat ();
	}
}
