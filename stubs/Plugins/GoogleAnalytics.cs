// Stand-in for the GoogleAnalytics plug-in, the analytics service: not rebuilt. Each hit that is sent
// is printed on one line.
using UnityEngine;

public class GoogleAnalytics {

	public static GoogleAnalytics Client { get; } = new GoogleAnalytics();

	GoogleAnalyticsHitType type;
	string category, action, label;
	int value;

	public static void StartTracking () {
	}

	public void CreateHit (GoogleAnalyticsHitType hitType) {
		type = hitType;
		category = action = label = null;
		value = 0;
	}

	public void SetEventCategory (string s) {
		category = s;
	}

	public void SetEventAction (string s) {
		action = s;
	}

	public void SetEventLabel (string s) {
		label = s;
	}

	public void SetEventValue (int v) {
		value = v;
	}

	public void Send () {
		Debug.Log("Analytics " + type + ": " + category + " / " + action + " / " + label + " / " + value);
	}

	public void SendScreenHit (string screenName) {
		Debug.Log("Analytics screen: " + screenName);
	}
}
