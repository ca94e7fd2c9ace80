/*
 * Forwards NGUI's OnClick to a UnityEvent set up in the inspector.
 */
using UnityEngine;

public class UIClickEvent : MonoBehaviour 
{	
	public UnityEngine.Events.UnityEvent click;

	void OnClick()
	{
		click.Invoke ();
	}
}
