using UnityEngine;
using System.Collections;
using SimpleJSON;
using System;
using System.Collections.Generic;
using static GoogleAnalytics;

public class ServerConnection : MonoBehaviour {

	public EMOpenCloseMotion UploadingPanel;

	public EMOpenCloseMotion SuccessPanel;
	public EMOpenCloseMotion DuplicatePanel;

	public EMOpenCloseMotion FailedUpload;

	//stored map string
	private string MapString;

	//test upload
	public void TryUpload(string MString) {

        //don't try to upload duplicate

        string[] UploadedStrings = PlayerPrefsX.GetStringArray("Uploaded");

        foreach (string String in UploadedStrings)
        {
            // Compares the whole map string exactly. A map changed in any way since its upload can
            // be published again.
            if(String.Equals(MString))
            {
                DuplicatePanel.Open();
                return;
            }
        }

		//store map
		MapString = MString;

        //try upload
        Achievements.TryUnlockPublish();

		// The publish achievement was already tried above, before the upload's outcome is known.
		UploadingPanel.Open();
		// Started by name so StopCoroutine("Upload") can target it.
		StartCoroutine("Upload");
		
	}

	//attempt upload
	IEnumerator Upload() {

		//get max map id from api
		string url = @"http://maps.example/retr/maps";
		WWW geturl = new WWW(url);
		yield return geturl;

		int num = 0;
		if(geturl.error == null) {
			// The target map number comes from the server's current map count.
			num = GetMapNum(geturl.text);
		}
		else {
			FailedUpload.Open();
			UploadingPanel.Close();
			StopCoroutine("Upload");
			yield break;
		}

		//construct url with map num
		url = @"http://maps.example/submit/map/" + num + @"/";

		//add form
		WWWForm form = new WWWForm();
		form.AddField("mapData", MapString);
		
		//upload map
		WWW up = new WWW(url, form);
		yield return up;
		
		if(up.error == null) {

			//store string in prefs so it cant be uploaded again
			//get map strings
			string[] UploadedMaps = PlayerPrefsX.GetStringArray("Uploaded");
			
			List<string> MapList = new List<string>();
			foreach(String s in UploadedMaps) {
				MapList.Add(s);
			}

			//add current map
			MapList.Add(MapString);
			// Recorded only after the server accepts the map, so a failed upload can be retried.
			PlayerPrefsX.SetStringArray("Uploaded", MapList.ToArray());
			PlayerPrefs.Save();

            //send analytics
            Client.CreateHit(GoogleAnalyticsHitType.EVENT);
            Client.SetEventCategory("Custom Map");
            Client.SetEventAction("Uploaded Custom Map");
            Client.SetEventValue(1);
            Client.Send();

            //finish it all
            SuccessPanel.Open();
			UploadingPanel.Close();
		}
		else {
			Debug.Log(up.error);
			//show inability why
			FailedUpload.Open();
			UploadingPanel.Close();

		}
	}

	//ectract map num from a string
	private int GetMapNum(string inpt) {
		
		JSONNode parsed = JSON.Parse(inpt);
		// The root node's entry count plus 2. For example, 5 entries give map 7.
		return (parsed.Count+2);
	}
}
