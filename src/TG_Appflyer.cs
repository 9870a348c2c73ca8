using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the game's analytics events to AppsFlyer.
/// </summary>
public class TG_Appflyer : MonoBehaviour
{
	public static TG_Appflyer instance;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(instance);
		}
		instance = this;
	}

	public void TrackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		AppsFlyer.trackRichEvent(eventName, eventValues);
	}
}
