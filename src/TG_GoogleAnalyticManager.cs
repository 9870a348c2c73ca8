/*
 * Wraps the SA Google Analytics manager as a scene singleton. Start begins tracking, and each
 * Track method forwards one hit to the shared Client. Hits made while Client is null are silently
 * dropped.
 */
using UnityEngine;

public class TG_GoogleAnalyticManager : MonoBehaviour {

	public static TG_GoogleAnalyticManager instance;

	private void Awake () {
		// When a second copy wakes, it destroys the previous component and takes its place, so the
		// last one awake wins.
		if(TG_GoogleAnalyticManager.instance != null) {
			Destroy(TG_GoogleAnalyticManager.instance);
		}
		TG_GoogleAnalyticManager.instance = this;
	}

	private void Start () {
		SA.Analytics.Google.Manager.StartTracking();
	}

	public void TrackEvent(string category, string action, string label, int value) {
		if(SA.Analytics.Google.Manager.Client == null) {
			return;
		}
		SA.Analytics.Google.Manager.Client.SendEventHit(category, action, label, value);
	}
	
	public void TrackTransaction (string id, string affiliation, string currencyCode, float revenue) {
		if(SA.Analytics.Google.Manager.Client == null) {
			return;
		}
		// Tax and shipping are always sent as zero.
		SA.Analytics.Google.Manager.Client.SendTransactionHit(id, affiliation, currencyCode, revenue, 0f, 0f);
	}

	public void TrackScreen (string screenName) {
		if(SA.Analytics.Google.Manager.Client == null) {
			return;
		}
		SA.Analytics.Google.Manager.Client.SendScreenHit(screenName);
	}
}
