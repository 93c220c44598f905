using UnityEngine;
using System.Collections.Generic;
using System;
using static GoogleAnalytics;

//used when the save button is pressed
public class SaveMapButton : MonoBehaviour {

	//get map editor
	public MapEditor MEditor;

	//get map encoder
	public MapEncoder MEncoder;

	//panel thats loaded when overwriting
	public EMOpenCloseMotion OverWritePanel;

	//panel used once the map is saved successfully
	public EMOpenCloseMotion SavedPanel;

	//attempt to save map
	public void Click () {
		//dont save an empty map
		if(MEditor.CurrentMap == null) {
			// Nothing is saved and no panel opens.
			return;
		}

		//get current maps
		string[] MapStrings = PlayerPrefsX.GetStringArray("MyMaps");

		//get current map string
		string CurrentMapString = MEncoder.GetMapString(MEditor.CurrentMap);
		
		//get name of map
		string CurrentName = MapEncoder.GetMapName(CurrentMapString);

		//create list of maps to save
		List<string> MapsToSave = new List<string>();

		//go over maps, check names
		foreach(string SavedString in MapStrings) {

			//add map to cache
			MapsToSave.Add(SavedString);

			//if a map of this name exists, loadoverwrite panel
			if(CurrentName.Equals(MapEncoder.GetMapName(SavedString))) {
				
				// Leaves before the save counter moves, so overwriting never counts toward the
				// save achievement. The partly filled list is discarded.
				OverWritePanel.Open();
				//dont save, instead show overwrite panel
				return;
			}

		}
        //add achievement

        int numsaved = PlayerPrefs.GetInt("NumSaved");
        // Counts only saves under a new name. For example, a third new map makes this 3.
        numsaved++;
        Achievements.TryUnlockSaveMap(numsaved);
        PlayerPrefs.SetInt("NumSaved", numsaved);


        //add new string
        MapsToSave.Add(CurrentMapString);

        // The new map goes last in the stored order.
        string[] maps = MapsToSave.ToArray();
		PlayerPrefsX.SetStringArray("MyMaps", maps);

		//save prefs
		PlayerPrefs.Save();

        SendAnalytics();
        
		//open panel
		SavedPanel.Open();

	}

	//called on confirmation to save
	public void Overwrite() {
		//get current maps
		string[] MapStrings = PlayerPrefsX.GetStringArray("MyMaps");

		//get current map string
		string CurrentMapString = MEncoder.GetMapString(MEditor.CurrentMap);
		
		//get name of map
		string CurrentName = MapEncoder.GetMapName(CurrentMapString);

		//create list of maps to save
		List<string> MapsToSave = new List<string>();

		//go over maps, check names
		foreach(string SavedString in MapStrings) {

			//dont add preexisting map from now on
			if(!CurrentName.Equals(MapEncoder.GetMapName(SavedString))) {
				// Every entry with this name is dropped, and the new one is appended. An
				// overwritten map therefore moves to the end of the list.
				MapsToSave.Add(SavedString);
			}
		}

		//add new string
		MapsToSave.Add(CurrentMapString);

		string[] maps = MapsToSave.ToArray();
		PlayerPrefsX.SetStringArray("MyMaps", maps);

		//save prefs
		PlayerPrefs.Save();

        // Sent after PlayerPrefs.Save, so only persisted saves are reported.
        SendAnalytics();

		//open panel
		SavedPanel.Open();

	}

    //Send to analytics
    private void SendAnalytics()
    {
        Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        Client.SetEventCategory("Custom Map");
        Client.SetEventAction("Saved Custom Map");
        Client.SetEventValue(1);
        Client.Send();
    }



}
