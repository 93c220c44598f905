/*
 * The player's rod: a bar between ends H1 and H2 that spins around whichever end is CurrentPivot.
 * The pivot end is unparented and the bar and the other end become its children, so rotating that
 * end in FixedUpdate swings the whole assembly. ChangePivot swaps which end is the root and places
 * it at the touched pivot. On a death, Reset hands the collider to a separate physics rod with
 * random torque, and ReSpawn rebuilds the bar at the map's start point after dur seconds.
 * ChangeLevel and Spawn move the rod to a new map, with CanSwitch gating pivot triggers.
 */
using UnityEngine;
using System.Collections;

public class PivotRod : MonoBehaviour {

	/// <summary>
	/// Either 1 or -1; it sets the sign of the spin and goes back to 1 on reset.
	/// </summary>
	public int Direction = 1;

	public GameObject H1;
	public GameObject H2;

	public Transform CurrentPivot;

	public float RotateSpeed;
	public float SpeedMult; //toggled by fast mode

	public GameObject PhysicsRod;

	private int DeathNum;

	public FollowObject MyLight;

	/// <summary>
	/// Collider object that is moved between this bar and PhysicsRod.
	/// </summary>
	public GameObject Col;

	public bool CanSwitch = false;

	public AdScript ads;

	public int AdNum = 0;

	

	void Start () {
		SpeedMult = 1f;
	}
	
	void FixedUpdate () {

		if (CurrentPivot != null){
			// Degrees per second: for example, RotateSpeed 100, SpeedMult 2 and Direction -1 turn
			// the pivot by -200 degrees each second.
			CurrentPivot.localEulerAngles += (Vector3.forward * Time.deltaTime) * RotateSpeed * Direction * SpeedMult;
		}

		// Keeps the bar pinned 0.75 from the pivot end and unrotated relative to it.
		if (CurrentPivot == H1.transform){
			gameObject.transform.localPosition = new Vector3(0.75f, 0f, 0f);
			gameObject.transform.localEulerAngles = Vector3.zero;
		} else if (CurrentPivot == H2.transform){
			gameObject.transform.localPosition = new Vector3(-0.75f, 0f, 0f);
			gameObject.transform.localEulerAngles = Vector3.zero;
		}
	}

	void Update(){
		GetComponent<BoxCollider2D>().size = new Vector2(1.75f, Random.Range(0.1245f, 0.1255f));
		transform.localScale = Vector3.one;
	}

	public void Reset (float dur) {

		End();

		// The collider rides on the physics rod while the visible bar is hidden.
		Col.transform.SetParent(PhysicsRod.transform);
		Col.transform.localScale = Vector3.one;
		Col.transform.localPosition = Vector3.zero;
		Col.transform.localEulerAngles = Vector3.zero;
		


		DeathNum += 1;

		PhysicsRod.transform.position = gameObject.transform.position;
		PhysicsRod.transform.eulerAngles = gameObject.transform.eulerAngles;
		GetComponent<SpriteRenderer>().enabled = false;
		PhysicsRod.GetComponent<SpriteRenderer>().enabled = true;

		Rigidbody2D prod = PhysicsRod.GetComponent<Rigidbody2D>();
		prod.isKinematic = false;
		if (Direction == 1){
			// A faster spin gets a harder knock. Above 125 the integer overload gives 80 to 99;
			// otherwise the float overload gives 40 to 70. The sign follows Direction.
			if (RotateSpeed > 125){
				prod.AddTorque(Random.Range(80, 100));
			} else {
				prod.AddTorque(Random.Range(40f, 70f));
			}
		} else {
			if (RotateSpeed > 125){
				prod.AddTorque(Random.Range(-80, -100));
			} else {
				prod.AddTorque(Random.Range(-40f, -70f));
			}
		}
		// Rebuilds the hierarchy with H2 as the root pivot, as Re does.
		Direction = 1;
		CurrentPivot = H2.transform;
		H2.transform.parent = null;
		gameObject.transform.parent = H2.transform;
		H1.transform.parent = gameObject.transform;

		H2.transform.localEulerAngles = Vector3.zero;
		gameObject.transform.localPosition = new Vector3(-0.75f, 0f, 0f);
		H1.transform.localPosition = new Vector3(0.75f, 0f, 0f);
		
		// Stopping first lets a quick second death restart the timer instead of running two
		// respawns.
		StopCoroutine("ReSpawn");
		StartCoroutine("ReSpawn", dur);
	}

	public void ToggleFastMode () {
		if (SpeedMult < 2)
		{
			SpeedMult = 2f;
		}
		else
		{
			SpeedMult = 1f;
		}
	}

	/// <summary>
	/// The two waits add up to dur seconds.
	/// </summary>
	IEnumerator ReSpawn(float dur){

		yield return new WaitForSeconds(dur / 2f);

		yield return new WaitForSeconds(dur / 2f);

		Col.transform.SetParent(gameObject.transform);
		Col.transform.localScale = Vector3.one;
		Col.transform.localPosition = Vector3.zero;
		Col.transform.localEulerAngles = Vector3.zero;

		H2.transform.localEulerAngles = Vector3.zero;
		H2.transform.localScale = Vector3.zero;
		PhysicsRod.GetComponent<SpriteRenderer>().enabled = false;
		Rigidbody2D prod = PhysicsRod.GetComponent<Rigidbody2D>();
		prod.isKinematic = true;
		prod.velocity = Vector2.zero;
		prod.angularVelocity = 0;

		H2.GetComponent<RodEnd>().Reset();
		H1.GetComponent<RodEnd>().Reset();

		// Waits frame by frame until a Map-tagged object exists, then one more frame before
		// reading its StartPoint.
		while (GameObject.FindGameObjectWithTag("Map") == null){
			yield return true;
		}

		yield return true;

		MapObject Map = GameObject.FindGameObjectWithTag("Map").GetComponent<MapObject>(); 
		// H2 has no parent, so this places it at the start point's world position.
		H2.transform.localPosition = Map.StartPoint.transform.position;
		GetComponent<SpriteRenderer>().enabled = true;
	}

	public void End(){
		H1.GetComponent<RodEnd>().Remove();
		H2.GetComponent<RodEnd>().Remove();
	}

	/// <summary>
	/// Turns switching off until Re finishes; restarting Re drops any pending one.
	/// </summary>
	public void ChangeLevel () {
		CanSwitch = false;
		End();
		StopCoroutine("Re");
		StartCoroutine("Re");
	}

	public void Spawn(){
		H2.GetComponent<RodEnd>().Reset();
		CanSwitch = true;
		StartCoroutine("Sp");
	}

	/// <summary>
	/// Parks the rod off-map at y = -20.
	/// </summary>
	public void Hide(){
		Debug.Log("Hide Rod");
		H2.GetComponent<RodEnd>().Reset();
		H1.GetComponent<RodEnd>().Reset();
		H2.transform.localPosition = new Vector3(0, -20, 0);
	}

	IEnumerator Sp(){
		
		while (GameObject.FindGameObjectWithTag("Map") == null){
			yield return true;
		}

		yield return true;

		MapObject Map = GameObject.FindGameObjectWithTag("Map").GetComponent<MapObject>();

		H2.transform.localPosition = Map.StartPoint.transform.position;
	}

	IEnumerator Re(){
		
		// Rebuilds the rod after 1.1 seconds.
		yield return new WaitForSeconds(1.1f);

		CurrentPivot = H2.transform;
		H2.transform.parent = null;
		gameObject.transform.parent = H2.transform;
		H1.transform.parent = gameObject.transform;

		gameObject.transform.localPosition = new Vector3(-0.75f, 0f, 0f);
		H1.transform.localPosition = new Vector3(0.75f, 0f, 0f);

		Direction = 1;

		H2.transform.localEulerAngles = Vector3.zero;
		H2.GetComponent<RodEnd>().Reset();
		H1.GetComponent<RodEnd>().Reset();

		float Timeout = 0;
		// Gives up after about 0.1 seconds of frames; with no map, the rod is parked off-map.
		while (GameObject.FindGameObjectWithTag("Map") == null && Timeout < 0.1f){
			yield return true;
			Timeout += Time.deltaTime;
		}

		yield return true;

		if (GameObject.FindGameObjectWithTag("Map") == null){
			H2.transform.localPosition = new Vector3(0f, -20, 0f);
		} else {

			MapObject Map = GameObject.FindGameObjectWithTag("Map").GetComponent<MapObject>(); 
			if (Map.StartPoint != null){
				H2.transform.localPosition = Map.StartPoint.transform.position;
			}

		}

		// Pivots respond again only after the rod is placed.
		CanSwitch = true;


	}

	public void ChangeSpeed (float Speed) {
		RotateSpeed = Speed;
	}

	/// <summary>
	/// When Change is true, Direction flips. The end that was not the pivot becomes the new root at
	/// pos, and the old pivot end becomes its grandchild.
	/// </summary>
	public void ChangePivot (Vector3 pos, bool Change) {
		if (Change)
			Direction = Direction * -1;
		if (CurrentPivot == H2.transform){
			CurrentPivot = H1.transform;
			H1.transform.parent = null;
			gameObject.transform.parent = H1.transform;
			H2.transform.parent = gameObject.transform;

			H1.transform.localPosition = pos;
			gameObject.transform.localPosition = new Vector3(0.75f, 0f, 0f);
			H2.transform.localPosition = new Vector3(-0.75f, 0f, 0f);

		} else {
			CurrentPivot = H2.transform;
			H2.transform.parent = null;
			gameObject.transform.parent = H2.transform;
			H1.transform.parent = gameObject.transform;
			
			H2.transform.localPosition = pos;
			gameObject.transform.localPosition = new Vector3(-0.75f, 0f, 0f);
			H1.transform.localPosition = new Vector3(0.75f, 0f, 0f);
		}
	}
}
