/*
 * Shows the newest status lines, at most maxLines, joined by newlines in one label.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStatus : MonoBehaviour
{
	public int maxLines = 4;

	public static UIStatus instance;

	List<string> lines = new List<string>();

	UILabel label;

	void Awake()
	{
		instance = this;

		label = GetComponent<UILabel>();
	}

	public void OnNewLine(string text)
	{
		lines.Add(text);

		if (lines.Count > maxLines)
		{
			lines.RemoveAt(0);
		}

		label.text = string.Join("\n", lines.ToArray());
	}
}
