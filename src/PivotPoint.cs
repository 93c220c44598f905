/*
 * A node on the map that the rod can swing around. Taps cycle IsSelected through Toggle. When the
 * rod enters the trigger of a selected, goal or fixed pivot while switching is allowed, the rod
 * moves to pivot on this position. It reverses direction for setting 2 or a negative
 * LockedDirection. Goal pivots end the level through the MapObject given by SetMap. Lock pivots
 * open every door once until ResetLock, and single-use pivots shut off when the rod leaves, until
 * Reset. Colours come from the shared Effects object, and ExecuteInEditMode runs Start in the
 * editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PivotPoint : MonoBehaviour {

	public int IsSelected; //0 = not Selected, 1 = same direction, 2 = reversed

	/// <summary>
	/// Set once the rod has pivoted here. It drives the lock colour and single-use removal.
	/// </summary>
	public bool Used;
	public bool IsGoal;
	public bool Lock;

	public Door dscr;

	/// <summary>
	/// Looked up only for lock pivots. ResetLock and the lock path use it, so a lock pivot needs a
	/// RingRotate child.
	/// </summary>
	private GameObject Ring;

	public bool SingleUse;

	/// <summary>
	/// Set by SetMap. MapObject does this for the pivot tagged EndPoint, whose goal trigger calls
	/// EndLevel.
	/// </summary>
	private MapObject mscr;
	public Effects escr;
	/// <summary>
	/// A value above zero ties this pivot to the AIRod with the same index.
	/// </summary>
	public int AIIndex;

	private MapManager mgscr;

	private MapComponent ma;

	private RayColliders rc;

	public bool isFixed;
	public int LockedDirection; //0 = nodir, 1 = normal, -1 = inverse

	private GameObject Coll;

	void Start () {
		// Deletes every child except Button and RingRotate, so extras left over from edit mode do
		// not pile up.
		// Backwards by index, since each removal shifts the later children down.
		for (int i = transform.childCount - 1; i >= 0; i--){
			Transform child = transform.GetChild(i);
			if (child.name != "Button" && child.name != "RingRotate"){
				DestroyImmediate(child.gameObject);
			}
		}

		mgscr = GameObject.FindGameObjectWithTag("MapManager").GetComponent<MapManager>();
		ma = gameObject.GetComponent<MapComponent>();
		
		rc = GameObject.FindGameObjectWithTag("Colliders").GetComponent<RayColliders>();

		// Requests a collider only if none is held yet.
		if (Coll == null)
			Coll = rc.AddCollider(gameObject, 0);

		Transform[] AllChildren = gameObject.transform.GetComponentsInChildren<Transform>();
		foreach(Transform child in AllChildren){
			// The Button child goes to layer 8, and PivotButton widens its circle collider to
			// radius 0.7.
			if (child.name == "Button"){
				child.gameObject.layer = 8;
				child.gameObject.AddComponent<PivotButton>();
			}

		}

		if (Lock){
			foreach(Transform child in AllChildren){
				if (child.gameObject.GetComponent<RingRotate>() != null)
					Ring = child.gameObject;
			}
		}

		escr = GameObject.FindGameObjectWithTag("effects").GetComponent<Effects>();

		// Order matters: Lock wins over isFixed, and only a pivot that is none of the three is
		// painted as a goal.
		if (!IsGoal && !Lock && !isFixed){
			gameObject.GetComponent<SpriteRenderer>().color = escr.PivotUnselected;
		} else if (Lock){
			gameObject.GetComponent<SpriteRenderer>().color = escr.LockUnused;
		} else if (isFixed) {
			if (LockedDirection == 1){
				gameObject.GetComponent<SpriteRenderer>().color = escr.LockedBlue;
			} else {
				gameObject.GetComponent<SpriteRenderer>().color = escr.LockedGreen;
			}
		} else {
			
			// Removes earlier goal effects before adding one, so repeated Start calls do not stack
			// them.
			for (int i = transform.childCount - 1; i >= 0; i--){
				Transform child = transform.GetChild(i);
				if (child.name == "GoalEffect(Clone)" || child.name == "GoalEffect"){
					DestroyImmediate(child.gameObject);
				}
			}

			gameObject.GetComponent<SpriteRenderer>().color = escr.PivotGoal;
			GameObject Ef = Instantiate(escr.GoalEffect, transform.position, Quaternion.identity);
			Ef.transform.parent = transform;
			Ef.transform.localPosition = new Vector3(0, 0, 1);
		}

	}

	/// <summary>
	/// Same colour rules as Start, except goal pivots keep their colour.
	/// </summary>
	public void UpdateGraphic(){
		
		if (!IsGoal && !Lock && !isFixed){
			gameObject.GetComponent<SpriteRenderer>().color = escr.PivotUnselected;
		} else if (Lock){
			gameObject.GetComponent<SpriteRenderer>().color = escr.LockUnused;
		} else if (isFixed) {
			if (LockedDirection == 1){
				gameObject.GetComponent<SpriteRenderer>().color = escr.LockedBlue;
			} else {
				gameObject.GetComponent<SpriteRenderer>().color = escr.LockedGreen;
			}
		}
		
	}

	public void SetMap(MapObject ms){
		mscr = ms;
	}

	/// <summary>
	/// A negative x clears the selection; any other value advances it, wrapping 2 to 0. For
	/// example, 2 becomes 3, which is set back to 0.
	/// </summary>
	public void Toggle(int x){
		if (IsGoal || isFixed) 
			return;

		if (x < 0){ //reset
			IsSelected = 0;
		} else {
			IsSelected++;
		}
		 
		if (IsSelected > 2){
			IsSelected = 0;
		}

		if (IsSelected > 1){
			gameObject.GetComponent<SpriteRenderer>().color = escr.PivotSelected2;
		} else if (IsSelected > 0){
			gameObject.GetComponent<SpriteRenderer>().color = escr.PivotSelected1;
		} else if (AIIndex > 0) { //ai-specific
		} else if (Lock && Used){
			gameObject.GetComponent<SpriteRenderer>().color = escr.LockUsed;
		} else if (Lock){
			gameObject.GetComponent<SpriteRenderer>().color = escr.LockUnused;
		} else {
			gameObject.GetComponent<SpriteRenderer>().color = escr.PivotUnselected;
		}
	}

	void OnTriggerEnter2D (Collider2D col) {

		PivotRod rscr = col.gameObject.GetComponent<PivotRod>();
		if (rscr != null){

			if (IsSelected > 0 || IsGoal || isFixed){

				// CanSwitch is false while the rod is respawning after ChangeLevel, so no pivot
				// reacts then.
				if (rscr.CanSwitch){

					

					// After ending the level, the goal still pivots the rod and plays the win
					// sound below.
					if (IsGoal){

						mgscr.UnlockNext();

						mscr.EndLevel(true, true);

					}

					bool reverse = false;
					if (IsSelected > 1 || LockedDirection < 0){ //reversed
						reverse = true;
					}

					// On first use the ring spins faster and every Door in the scene gets Use.
					if (Lock && !Used){

						Ring.GetComponent<RingRotate>().Use();

						Door[] doors = FindObjectsOfType<Door>();

						foreach (Door d in doors){
							d.Use();
						}

						
					}

					rscr.ChangePivot(transform.position, reverse);

					Instantiate(escr.PivotTapEffect, transform.position, Quaternion.identity);


					if (!IsGoal){
						AudioSource.PlayClipAtPoint(escr.MoveAudio, Vector3.zero, 0.3f);
					} else {
						AudioSource.PlayClipAtPoint (escr.WinAudio, Vector3.zero, 0.15f);
					}

					// OnTriggerExit2D needs this flag to remove single-use pivots.
					Used = true;

					if (!isFixed)
						Toggle(-1);


				}
			}


		}

		// Checked on its own, outside the player-rod branch; a matching AI rod always reverses.
		if (AIIndex > 0){

			AIRod ai = col.gameObject.GetComponent<AIRod>();
			if (ai != null){

				if (ai.AIIndex == AIIndex)
					ai.ChangePivot(transform.position, true);

			}

		}
	}

	/// <summary>
	/// Resets every Door-tagged object, re-arms the lock and slows the ring.
	/// </summary>
	public void ResetLock () {
		GameObject[] Doors = GameObject.FindGameObjectsWithTag("Door");

		for (int i = 0; i < Doors.Length; i++){
			Doors[i].GetComponent<Door>().Reset();
		}

		Used = false;
		Ring.GetComponent<RingRotate>().Reset();
		gameObject.GetComponent<SpriteRenderer>().color = escr.LockUnused;
	}

	/// <summary>
	/// A single-use pivot disappears only once the rod leaves it after pivoting here.
	/// </summary>
	void OnTriggerExit2D (Collider2D col) {
		
		PivotRod rscr = col.gameObject.GetComponent<PivotRod>();
		if (rscr != null){

			if (Used && SingleUse){
				Use();
				AudioSource.PlayClipAtPoint(escr.ShrinkAudio, Vector3.zero, 0.3f);
			}
				
		}
	}

	/// <summary>
	/// Requires the MapComponent found in Start.
	/// </summary>
	public void Reset () {
		gameObject.GetComponent<CircleCollider2D>().enabled = true;
		Used = false;
		ma.Reset();
	}

	public void Use () {
		gameObject.GetComponent<CircleCollider2D>().enabled = false;
		ma.Remove();
	}
}
