/*
 * On scene start, begins analytics tracking, connects the game service manager, then reports an
 * OpenGame screen hit.
 */
using UnityEngine;

public class GameAnalytics : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GoogleAnalytics.StartTracking();
		UM_GameServiceManager.instance.Connect();
		SendScreen("OpenGame");
	}

	public void SendScreen(string ScreenName){
		GoogleAnalytics.Client.SendScreenHit(ScreenName);
	}
}
