/*
 * Star-rating widget for the current community map. TempRate fills the first val stars and
 * remembers the value. SendRating passes it to the global list and, for a map ID not yet in the
 * saved RatedMaps list, logs an analytics event and uploads it. A successful upload appends the
 * ID, saves, and checks the rating achievement with the new count. The stars clear half a second
 * later either way.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Rating : MonoBehaviour {

	public Sprite FullStar;
	public Sprite EmptyStar;
	public Image[] StarIcons;

	private int RateVal;

	public CustomManager manager;
	public GlobalMapList glist;

	public void TempRate(int val){
		RateVal = val;
		foreach(Image i in StarIcons){
			i.sprite = EmptyStar;
		}

		// val must not exceed StarIcons.Length; a value of 3 fills indices 0 to 2.
		for (int i = 0; i < val; i++){
			StarIcons[i].sprite = FullStar;
		}
	}

	public void Reset(){
		RateVal = 0;
		foreach(Image i in StarIcons){
			i.sprite = EmptyStar;
		}
	}

	public void SendRating(){
		int MapID = manager.CurID;
		int[] Rated = PlayerPrefsX.GetIntArray("RatedMaps");

		bool isin = false;
		foreach(int x in Rated){
			if (MapID == x)
				isin = true;
		}

		// Zero means no star has been chosen, so nothing is sent.
		if (RateVal != 0){
			glist.ChangeRating(MapID, RateVal);

			if (!isin){
				GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
				GoogleAnalytics.Client.SetEventCategory("Community Map");
				GoogleAnalytics.Client.SetEventAction("Rated Community Map");
				GoogleAnalytics.Client.SetEventValue(RateVal);
				GoogleAnalytics.Client.Send();

				StartCoroutine("Upload");
			}
		}
	}

	IEnumerator Upload(){

		int MapID = manager.CurID;

		string url = "http://api.example/submit/rating/" + MapID + "/" + RateVal + "/";
		
		WWWForm form = new WWWForm();
		form.AddField("rating", RateVal);
		
		WWW send = new WWW(url, form);
		yield return send;

		if (send.error == null) {
			int[] MapIDs = PlayerPrefsX.GetIntArray("RatedMaps");
			System.Collections.Generic.List<int> Idlist = new System.Collections.Generic.List<int> ();
			foreach(int i in MapIDs)
				Idlist.Add(i);
			// The new count includes this map; for example, two stored IDs give 3.
			Idlist.Add(MapID);

			Achievements.TryUnlockRateCustom(Idlist.Count);

			PlayerPrefsX.SetIntArray("RatedMaps", Idlist.ToArray());

			PlayerPrefs.Save();
		} else {
			Debug.Log(send.error);
		}

		yield return new WaitForSeconds(0.5f);
		Reset();

		StopCoroutine("Upload");

	}
		

}
