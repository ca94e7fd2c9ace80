/*
 * Keeps named multicast listeners in a dictionary on the one instance set by Awake.
 * AddEventListener chains another delegate onto a name, and Dispatch calls them all in the order
 * they were added; an unknown name does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventSystem : MonoBehaviour
{
	public static EventSystem instance;

	Dictionary<string, System.Action> events = new Dictionary<string, System.Action>();

	void Awake()
	{
		instance = this;
	}

	public static void AddEventListener(string name, System.Action action)
	{
		System.Action listeners;

		// For a new name TryGetValue leaves listeners null, and null + action is just action.
		instance.events.TryGetValue(name, out listeners);

		instance.events[name] = listeners + action;
	}

	public static void Dispatch(string name)
	{
		System.Action listeners;

		if (instance.events.TryGetValue(name, out listeners))
		{
			listeners();
		}
	}

	public static void Dispatch(string name, object obj)
	{
		Dispatch(name);
	}
}
