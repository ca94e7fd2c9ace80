/*
 * Shows one shared popup with a message and two buttons, each given a label text and a click
 * action. Awake must have stored the instance and label before ShowPopUp is called. Each call
 * activates the popup, and HidePopUp deactivates it.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIPopUp : MonoBehaviour
{
	public UIClickEvent button1;

	public UIClickEvent button2;

	static UIPopUp instance;

	UILabel label;

	void Awake()
	{
		instance = this;

		label = GetComponent<UILabel>();
	}

	public static void ShowPopUp(string text, string text1, UnityAction action1, string text2, UnityAction action2)
	{
		instance.label.text = text;

		SetButton(instance.button1, text1, action1);

		SetButton(instance.button2, text2, action2);

		instance.gameObject.SetActive(true);
	}

	static void SetButton(UIClickEvent button, string text, UnityAction action)
	{
		button.GetComponent<UILabel>().text = text;

		// A fresh UnityEvent replaces the old one, so the previous popup's actions are dropped
		// instead of piling up.
		button.click = new UnityEvent();

		button.click.AddListener(action);
	}

	public static void HidePopUp()
	{
		instance.gameObject.SetActive(false);
	}
}
