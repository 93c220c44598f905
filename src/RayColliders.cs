/*
 * Holds collider objects; pivots and rings request colliders through AddCollider.
 */
using UnityEngine;

public class RayColliders : MonoBehaviour {

	public GameObject[] Colliders;

	public GameObject AddCollider(GameObject obj, int type){

		return null;

	}

}
