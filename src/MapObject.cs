/*
 * Runs one loaded level. After the first frame it finds the shared scene objects by tag and
 * snapshots every MapComponent and PivotPoint in the scene. ResetLevel handles a death: it
 * collapses the rod, counts the death and restores pivots, doors and AI rods one frame later.
 * EndLevel handles leaving the level: it records analytics and achievements, removes the map
 * pieces and asks the map manager for the next map. A tip is shown once, when deaths hit
 * DeathsForTip or elapsed time reaches TimeForTip, whichever comes first.
 */
using UnityEngine;
using System.Collections;

public class MapObject : MonoBehaviour {

	public string MapName;

	public ChangeText txt;

	public GameObject StartPoint;
	/// <summary>
	/// Found by tag in Start and handed this map through SetMap, so its goal trigger can call
	/// EndLevel.
	/// </summary>
	private PivotPoint EndPoint;

	/// <summary>
	/// Object tagged H2. It is moved back onto StartPoint on every reset.
	/// </summary>
	private GameObject StartPivot;

	public PivotRod Rod;

	/// <summary>
	/// Snapshot taken in Start or ReAdd. It stays null until Start has run, which is why EndLevel
	/// checks for null.
	/// </summary>
	private MapComponent[] AllPoints;

	private PivotPoint[] Pivots;

	public bool Ended = false;

	public MapManager mscr;

	private Effects escr;

	public string Tip;
	/// <summary>
	/// Compared with ==, so the tip fires only on that exact death; a value of 3 fires on the third
	/// reset and never after.
	/// </summary>
	public int DeathsForTip;
	public float TimeForTip;

	/// <summary>
	/// Accumulates every frame and is not reset by EndLevel, unlike DeathsUsed.
	/// </summary>
	private float TimeUsed;
	private int DeathsUsed;
	private bool ShownTip = false;

	/// <summary>
	/// Only values above 1 override the camera; 0 or 1 keep its current orthographic size.
	/// </summary>
	public float MapSize;

	public bool isEditor = false;
	public bool isCustom = false;

	public GameObject RodPhysics;

	private CameraShake cshake;

	IEnumerator Start () {

		// Waits until the end of the first frame before doing the tag lookups below.
		yield return new WaitForEndOfFrame();

		txt = GameObject.FindGameObjectWithTag("TipText").GetComponent<ChangeText>();

		if (MapSize > 1)
			Camera.main.orthographicSize = MapSize;

		cshake = Camera.main.GetComponent<CameraShake>();

		escr = GameObject.FindGameObjectWithTag("effects").GetComponent<Effects>();
		StartPoint = GameObject.FindGameObjectWithTag("StartPoint");
		EndPoint = GameObject.FindGameObjectWithTag("EndPoint").GetComponent<PivotPoint>();
		EndPoint.SetMap(this);
		StartPivot = GameObject.FindGameObjectWithTag("H2");
		RodPhysics = GameObject.FindGameObjectWithTag("RodPhysics");

		Rod = GameObject.FindGameObjectWithTag("Rod").GetComponent<PivotRod>();
		mscr = GameObject.FindGameObjectWithTag ("MapManager").GetComponent<MapManager> ();

		// These arrays are a snapshot; pieces added later are seen only after ReAdd.
		AllPoints = FindObjectsOfType<MapComponent>();
		Pivots = FindObjectsOfType<PivotPoint>();

		StartLevel();
	}

	/// <summary>
	/// Calls Recalibrate on every Door in the scene.
	/// </summary>
	public void Recal(){
		Door[] doors = FindObjectsOfType<Door>();

		foreach(Door d in doors){
			d.Recalibrate();
		}

	}

	public void ReAdd(){
		AllPoints = FindObjectsOfType<MapComponent>();
		Pivots = FindObjectsOfType<PivotPoint>();
	}

	/// <summary>
	/// Death path. The rod drops as a physics body and respawns 1.3 seconds later.
	/// </summary>
	public void ResetLevel () {
		Rod.Reset(1.3f);

		cshake.Shake();
		DeathsUsed += 1;
		AudioSource.PlayClipAtPoint(escr.ResetAudio, Vector3.zero);

		if (DeathsUsed == DeathsForTip && Tip != string.Empty && !ShownTip){
			ShownTip = true;
			StartCoroutine("ShowTip");
		}

		// H2 has no parent after the rod resets, so its local position equals the start point's
		// world position.
		StartPivot.transform.localPosition = StartPoint.transform.position;
		StartCoroutine("ResetObjects");
	}

	/// <summary>
	/// Restores the level without counting a death, shaking the camera or playing sound.
	/// </summary>
	public void ResetLevelNoShake () {
		Rod.ChangeLevel();
		StartPivot.transform.localPosition = StartPoint.transform.position;
		StartCoroutine("ResetObjects");
	}

	IEnumerator ResetObjects () {

		// Waits one frame, then restores the pieces.
		yield return true;

		// Lock pivots re-arm, single-use pivots regain their collider, and Toggle(-1) clears any
		// selection; goal and fixed pivots ignore that call.
		for (int i = 0; i < Pivots.Length; i++){

			if (Pivots[i].Lock){
				Pivots[i].ResetLock();
			}

			if (Pivots[i].SingleUse){
				Pivots[i].Reset();
			}

			Pivots[i].Toggle(-1);
		}
		
		// Doors are reset here as well, so maps without any lock pivot still get their doors
		// restored.
		GameObject[] Doors = GameObject.FindGameObjectsWithTag("Door");
		for (int i = 0; i < Doors.Length; i++){
			Doors[i].GetComponent<Door>().Reset();
		}

		GameObject[] AI = GameObject.FindGameObjectsWithTag("AIRod");
		for (int i = 0; i < AI.Length; i++){	
			AI[i].GetComponent<AIRod>().Reset();
		}
	}

	void Update () {

		TimeUsed += Time.deltaTime;
		if (TimeUsed >= TimeForTip && Tip != string.Empty && !ShownTip){
			ShownTip = true;
			StartCoroutine("ShowTip");
		}

	}

	public void StartLevel () {
	}

	IEnumerator ShowTip () {

		txt.Change(Tip);
		yield return new WaitForSeconds(10f);
	}

	/// <summary>
	/// Same pivot restore as ResetObjects, but immediate and without doors or AI rods.
	/// </summary>
	public void ResComp () {
		for (int i = 0; i < Pivots.Length; i++){

			if (Pivots[i].Lock){
				Pivots[i].ResetLock();
			}
			
			if (Pivots[i].SingleUse){
				Pivots[i].Reset();
			}
			
			Pivots[i].Toggle(-1);
		}
	}

	/// <summary>
	/// FromGoal means the goal pivot was reached; goNext asks the map manager for the following
	/// map.
	/// </summary>
	public void EndLevel (bool FromGoal, bool goNext) {

		if (isCustom){

			// In the editor, play ends by returning to the map editor with no other cleanup.
			if (isEditor){
				GameObject.FindGameObjectWithTag("EditControl").GetComponent<MapEditor>().ExitMap();
				return;
			}

			if (FromGoal){

				if (AllPoints != null && AllPoints.Length > 0){
					for (int i = 0; i < AllPoints.Length; i++){
						AllPoints[i].Remove();
					}
				}

				// Custom goal: the event action records whether the map belongs to this player,
				// then the custom manager is told of the win and the method returns.
				if (!(GameObject.FindGameObjectWithTag("CustomPlay").GetComponent<CustomManager>().isMine)){
					GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
					GoogleAnalytics.Client.SetEventCategory("LevelChanged");
					GoogleAnalytics.Client.SetEventAction("Level: Custom (Community)");
					GoogleAnalytics.Client.SetEventLabel(DeathsUsed + " Deaths");
					GoogleAnalytics.Client.SetEventValue(DeathsUsed);
					GoogleAnalytics.Client.Send();
				} else {
					GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
					GoogleAnalytics.Client.SetEventCategory("LevelChanged");
					GoogleAnalytics.Client.SetEventAction("Level: Custom (Self)");
					GoogleAnalytics.Client.SetEventLabel(DeathsUsed + " Deaths");
					GoogleAnalytics.Client.SetEventValue(DeathsUsed);
					GoogleAnalytics.Client.Send();
				}

				GameObject.FindGameObjectWithTag("CustomPlay").GetComponent<CustomManager>().WinMap();
				Rod.ChangeLevel();
				return;
			}

		} else if (DeathsUsed == 0 && FromGoal){
			mscr.ConsecNoDeath += 1;
			Achievements.TryUnlockNoDeath(mscr.ConsecNoDeath);
		} else if (FromGoal){
			// Applies at 15 or more deaths on one of the first seven maps, index 0 to 6.
			if (DeathsUsed >= 15 && mscr.index < 7){
				Achievements.TryUnlockTutDeath();
			}
			mscr.ResetConsec();
		}

		// Quitting with zero deaths and no goal sends nothing.
		if (DeathsUsed > 0 || FromGoal){
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("LevelChanged");
			// index is zero-based, so index 0 is reported as "Level: 1".
			GoogleAnalytics.Client.SetEventAction("Level: " + (mscr.index + 1));
			GoogleAnalytics.Client.SetEventLabel(DeathsUsed + " Deaths");
			GoogleAnalytics.Client.SetEventValue(DeathsUsed);
			GoogleAnalytics.Client.Send();
		}

		DeathsUsed = 0;
		Ended = true;
		if (txt != null)
			txt.Change(string.Empty);

		// A custom goal already removed its pieces and returned, so this covers every other path.
		if (AllPoints != null && AllPoints.Length > 0){
			for (int i = 0; i < AllPoints.Length; i++){
				AllPoints[i].Remove();
			}
		}
		
		// Custom maps never advance from here.
		if (goNext && !isCustom)
			mscr.NextMap (true);
	}

	

	
}
