/*
 * Spins a lock ring at the LockSpin1 speed from Effects, switching to LockSpin2 after Use until
 * Reset.
 */
using UnityEngine;

public class RingRotate : MonoBehaviour {

	private Effects escr;

	private float S1;
	private float S2;

	private bool Used;

	private RayColliders rc;

	void Start () {
		escr = GameObject.FindGameObjectWithTag("effects").GetComponent<Effects>();
		S1 = escr.LockSpin1;
		S2 = escr.LockSpin2;

		rc = GameObject.FindGameObjectWithTag("Colliders").GetComponent<RayColliders>();

		rc.AddCollider(gameObject, 5);
	}

	public void Use () {
		Used = true;
	}

	public void Reset () {
		Used = false;
	}
	
	// Update is called once per frame
	void Update () {
		float spin = S1;
		if (Used)
			spin = S2;

		// Multiplying by deltaTime makes the spin speed degrees per second.
		transform.localEulerAngles += Vector3.forward * Time.deltaTime * spin;
	}
}
