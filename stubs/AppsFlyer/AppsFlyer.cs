// Stand-in for the AppsFlyer analytics SDK: keeps the rich events it is handed, in memory, instead of sending them.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	public class TrackedEvent
	{
		public string name;
		public Dictionary<string, string> values;
	}

	// Every event tracked so far, in order.
	public static readonly List<TrackedEvent> events = new List<TrackedEvent>();

	static AppsFlyer()
	{
		Host.Resetting += () => events.Clear();
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		events.Add(new TrackedEvent { name = eventName, values = new Dictionary<string, string>(eventValues) });
	}
}
