/*
 * Returns the name of the scene now loaded, read from Unity's Application.loadedLevelName.
 */
using UnityEngine;

public class SceneList
{
	public static string GetSceneName()
	{
		return Application.loadedLevelName;
	}
}
