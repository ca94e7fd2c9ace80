/*
 * Tweens one shared object toward enterColor or back to exitColor over duration. The static
 * methods act on whichever instance woke last, and disabling any instance tweens that shared
 * object back.
 */
using UnityEngine;

public class UIButtonFireColor : MonoBehaviour
{
	public Color enterColor = Color.red;
	
	public Color exitColor = Color.white;
	
	public float duration = 0.2f;
	
	static UIButtonFireColor instance;
	
	GameObject mGameObject;
	
	void Awake()
	{
		instance = this;
		
		mGameObject = gameObject;
	}
	
	void OnDisable() 
	{	
		TweenColor.Begin (instance.mGameObject, instance.duration, instance.exitColor);
	}
	
	public static void OnButtonEnter()
	{
		TweenColor.Begin (instance.mGameObject, instance.duration, instance.enterColor);
	}
	
	public static void OnButtonExit() 
	{
		TweenColor.Begin (instance.mGameObject, instance.duration, instance.exitColor);
	}
}
