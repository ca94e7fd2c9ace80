/*
 * Shows a text on one toast label and hides it after the given time. Each toast takes a new
 * number, and a timer hides the label only if no newer toast has come since.
 */
using UnityEngine;

public class mShowToast : MonoBehaviour
{
	static UILabel label;

	static int lastToast;

	void Awake()
	{
		label = GetComponent<UILabel>();
	}

	public static void ShowLabel(string text, float time)
	{
		int toast = ++lastToast;

		label.text = text;

		label.gameObject.SetActive(true);

		vp_Timer.In(time, delegate() {

			//a newer toast keeps its own time
			if (toast == lastToast)
			{
				label.gameObject.SetActive(false);
			}
		});
	}
}
