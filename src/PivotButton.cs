using UnityEngine;

public class PivotButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Enlarges the tap area of a pivot's button so it is easier to hit.
		gameObject.GetComponent<CircleCollider2D>().radius = 0.7f;
	}
}
