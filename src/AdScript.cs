/*
 * Exposes a TestMode inspector flag and a ShowAd method that UI events can call.
 */
using UnityEngine;

public class AdScript : MonoBehaviour {

	public bool TestMode;

	void Start () {
	}

	public void ShowAd(){
	}
}
