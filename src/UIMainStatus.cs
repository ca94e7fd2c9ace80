/*
 * Writes text to the label of the last UIMainStatus to wake, held in a static field.
 */
using UnityEngine;

public class UIMainStatus : MonoBehaviour
{
	static UILabel label;

	void Awake()
	{
		label = GetComponent<UILabel>();
	}

	public static void ShowText(string text)
	{
		label.text = text;
	}
}
