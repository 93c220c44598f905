using UnityEngine;

public class MoveOnStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Places the object at 16% of the screen width and 90% of the height, 5 units in front of
		// the camera, whatever the resolution.
		Vector3 point = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.16f, Screen.height * 0.9f, 5));
		transform.localPosition = point;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
