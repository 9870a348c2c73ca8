// Stand-in for Ultimate Mobile's push (UM_NotificationController, GoogleCloudMessageService), Google
// Analytics (SA.Analytics.Google.Manager: hits are recorded in Manager.Hits) and MobileNativeDialog
// (the last dialog's title is recorded).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_PushRegistrationResult
{
	public bool IsSucceeded;
	public string deviceId;
}

public class UM_NotificationController : SA.Common.Pattern.Singleton<UM_NotificationController>
{
	public static event Action<UM_PushRegistrationResult> OnPushIdLoadResult;
	public static string DeviceId = "local-device-id"; // set by the host

	static UM_NotificationController()
	{
		Host.Resetting += () => OnPushIdLoadResult = null;
	}

	public void RetrieveDevicePushId()
	{
		// Answers at once with the host's fixed id; no device registration for push is made.
		if (OnPushIdLoadResult != null) OnPushIdLoadResult(new UM_PushRegistrationResult { IsSucceeded = true, deviceId = DeviceId });
	}
}

public class GoogleCloudMessageService : SA.Common.Pattern.Singleton<GoogleCloudMessageService>
{
	public void Init() { }
}

public class MobileNativeDialog
{
	public static string LastTitle;

	static MobileNativeDialog()
	{
		Host.Resetting += () => LastTitle = null;
	}

	public MobileNativeDialog(string title, string message)
	{
		// No dialog is shown and the message is ignored; only the title is kept.
		LastTitle = title;
	}
}

namespace SA.Analytics.Google
{
	public class Client
	{
		public void SendEventHit(string category, string action, string label, int value)
		{
			Manager.Hits.Add("event|" + category + "|" + action + "|" + label + "|" + value);
		}

		public void SendTransactionHit(string id, string affiliation, string currencyCode, float revenue, float tax, float shipping)
		{
			Manager.Hits.Add("transaction|" + id + "|" + affiliation + "|" + currencyCode + "|" + revenue + "|" + tax + "|" + shipping);
		}

		public void SendScreenHit(string screenName)
		{
			Manager.Hits.Add("screen|" + screenName);
		}
	}

	public static class Manager
	{
		public static Client Client { get; private set; }
		public static readonly List<string> Hits = new List<string>();

		static Manager()
		{
			Host.Resetting += () => { Client = null; Hits.Clear(); };
		}

		public static void StartTracking() { Client = new Client(); }
	}
}
