using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

// used in MyMaps menu to display saved maps
public class MyMaps : MonoBehaviour {

	//prefab for buttons used in the list
	public GameObject ButtonPrefab;
	//empty game object that serves as the compent where buttons will be placed
	public GameObject ButtonHolder;

	//cache of all buttons used in this scene
	List<GameObject> AllButtons;

	public Text title;

	// Use this for initialization
	void Start () {
		//create button cache
		AllButtons = new List<GameObject>();
		// The cache must exist before Refresh, which iterates it to destroy old buttons.
		Refresh();
	}

	//reload all map buttons
	public void Refresh() {
		title.text = "My Maps";
		UpdateList();
	}

	//reload all map buttons
	private void UpdateList() {
		//get all map strings
		string[] MapStrings = PlayerPrefsX.GetStringArray("MyMaps");

		//remove all buttons from the list
		foreach (GameObject Button in AllButtons) {
			// Destroy takes effect at frame end, so the list is replaced rather than trusted to
			// empty itself.
			Destroy(Button);
		}
		AllButtons = new List<GameObject>();

		//for each map string in player prefs array
		foreach(string MapString in MapStrings) {

			//create a map button and display
			GameObject newButton = Instantiate(ButtonPrefab);
			// Parented to the holder so its layout places the buttons in stored order.
			newButton.transform.SetParent(ButtonHolder.transform);
			//need to do this because weird scaling problems from parenting the object
			newButton.transform.localScale = Vector3.one;
			newButton.GetComponent<MapButton>().Initialize(MapString,true, -1, 0, null);

			AllButtons.Add(newButton);
		}
	}

	//clear all buttons
	public void ClearList() {
		//remove all buttons from the list
		foreach (GameObject Button in AllButtons) {
			Destroy(Button);
		}
		AllButtons = new List<GameObject>();
	}

	//reload all map buttons by name
	public void Refresh(string Name) {
		//get all map strings
		string[] MapStrings = PlayerPrefsX.GetStringArray("MyMaps");

		//remove all buttons from the list
		foreach (GameObject Button in AllButtons) {
			Destroy(Button);
		}
		AllButtons = new List<GameObject>();

		//for each map string in player prefs array
		foreach(string MapString in MapStrings) {

			//extract name
			string MName = MapEncoder.GetMapName(MapString).ToLower();

			//if it matches the filter, make button
			if(MName.Contains(Name.ToLower())) {

				//create a map button and display
				GameObject newButton = Instantiate(ButtonPrefab);
				newButton.transform.SetParent(ButtonHolder.transform);
				//need to do this because weird scaling problems from parenting the object
				newButton.transform.localScale = Vector3.one;
				newButton.GetComponent<MapButton>().Initialize(MapString,true, -1, 0, null);

				AllButtons.Add(newButton);
			}
		}
	}

	//remove map of the same name
	public void RemoveMap(string Name) {
		//get all map strings
		string[] MapStrings = PlayerPrefsX.GetStringArray("MyMaps");

		//create a list to hold the updated maps
		List<string> MapsToKeep = new List<string>();

		//for each map string in player prefs array
		foreach(string MapString in MapStrings) {

			//dont add the map thats matching the name
			if(!Name.Equals(MapEncoder.GetMapName(MapString))) {
				// The match is exact and case-sensitive. Every map with that name is dropped, not
				// just the first.
				MapsToKeep.Add(MapString);
			}
		}
		//update prefs
		string[] maps = MapsToKeep.ToArray();
		// Written back even when nothing matched, leaving the array unchanged.
		PlayerPrefsX.SetStringArray("MyMaps", maps);

		//save prefs
		PlayerPrefs.Save();

	}
}
