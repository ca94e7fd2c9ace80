/*
 * Passes axis and button queries to Unity's Input; GetKeyDown reads a named button, not a key.
 */
using UnityEngine;

public class qInput
{
	public static float GetAxis(string name)
	{
		return Input.GetAxis(name);
	}

	public static bool GetKeyDown(string name)
	{
		return Input.GetButtonDown(name);
	}
}
