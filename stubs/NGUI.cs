// Stand-in for NGUI, the UI kit: only the members these scripts call. A label "renders" by writing its text to the
// console; no language data ships, so Localization answers the key, as NGUI does for a missing one.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	string mText = "";
	public bool supportEncoding;
	public int height = 20;
	public string text { get => mText; set { mText = value; Console.WriteLine($"[{name}] {value.Replace("\n", " | ")}"); } }
}
public class UIInput : MonoBehaviour
{
	public string value = "";
	public bool isSelected { get => UICamera.selectedObject == gameObject; set => UICamera.selectedObject = value ? gameObject : null; }
}
public static class UICamera
{
	public static GameObject selectedObject;
	public static bool inputHasFocus => selectedObject != null && selectedObject.GetComponent<UIInput>() != null;
}
public class TweenColor : MonoBehaviour
{
	public Color value;
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		var tween = go.GetComponent<TweenColor>() ?? go.AddComponent<TweenColor>();
		tween.value = color;
		return tween;
	}
}
public static class NGUIText { public static string StripSymbols(string text) => Regex.Replace(text, @"\[(-|[0-9a-fA-F]{6}|/?[bisuc])\]", ""); }
public static class Localization { public static string Get(string key) => key; }
