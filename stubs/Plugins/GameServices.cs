// Stand-ins for the Ultimate Mobile plug-ins: game services (sign-in and achievements), the share
// sheet and the rate dialog of the device. Not rebuilt: each prints what it would show or send.
using UnityEngine;
using System.Collections.Generic;

public class UM_GameServiceManager {

	public static UM_GameServiceManager instance { get; } = new UM_GameServiceManager();

	readonly List<string> unlocked = new List<string>();

	public void Connect () {
		Debug.Log("Game services: connected");
	}

	public void UnlockAchievement (string id) {
		if (!unlocked.Contains(id))
			unlocked.Add(id);
		Debug.Log("Achievement unlocked: " + id);
	}

	public void ShowAchievementsUI () {
		Debug.Log("Achievements: " + string.Join(", ", unlocked));
	}
}

public static class UM_ShareUtility {

	public static void TwitterShare (string status) {
		Debug.Log("Share on Twitter: " + status);
	}

	public static void FacebookShare (string status) {
		Debug.Log("Share on Facebook: " + status);
	}
}

public class MobileNativeRateUs {

	readonly string title, message;
	string appleId;

	public MobileNativeRateUs (string title, string message) {
		this.title = title;
		this.message = message;
	}

	public void SetAppleId (string id) {
		appleId = id;
	}

	public void Start () {
		Debug.Log("Rate dialog: " + title + " " + message + " (app " + appleId + ")");
	}
}
