// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad network that is always "ready" unless the host
// says otherwise. Show "plays" the ad at once and reports it Finished through the options' callback.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Host-settable: false makes every placement unavailable (IsReady false, Show reports Failed).
		public static bool available = true;
		// The placements shown so far, in order.
		public static readonly List<string> shown = new List<string>();

		static Advertisement()
		{
			Host.Resetting += () => { available = true; shown.Clear(); };
		}

		public static bool IsReady(string placementId)
		{
			return available;
		}

		public static void Show(string placementId)
		{
			Show(placementId, null);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = ShowResult.Failed;
			if (available)
			{
				shown.Add(placementId);
				result = ShowResult.Finished;
			}
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}
	}
}
