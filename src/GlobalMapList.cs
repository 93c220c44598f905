/*
 * Fetches the community map list from a web endpoint, turns its JSON into MapData records and
 * shows one MapButton per record under ButtonHolder. Refresh() clears the buttons, marks the view
 * as community (MyMap false), opens the loading panel and starts PullList. PullList parses only if
 * MyMap is still false when the download ends, so a ClearList during the wait drops the result.
 * PopList replaces MapList and rebuilds the buttons, then the sort methods reorder it and rebuild
 * again. Refresh(string) filters the cached list without downloading, and ChangeRating edits a
 * cached record and redraws its buttons.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;

public class GlobalMapList : MonoBehaviour {

    public class MapData
    {
        public string MapString;
        public string MapName;
        public double TimeVal;
        public int ID;
        public int FiveStars;
        public int FourStars;
        public int ThreeStars;
        public int TwoStars;
        public int OneStars;

        public MapData()
        {

        }

        /// <summary>
        /// Mean star rating, or 0 when nobody has rated, which avoids dividing by zero. Example:
        /// two 5-star votes and one 3-star vote give 13 / 3, about 4.33.
        /// </summary>
        public float GetRatingValue()
        {
            if(RatePeople() == 0)
            {
                return 0;
            }
            float n = RatePeople();
            return RateValue() / n;
        }

        public float RateValue()
        {
            return FiveStars * 5 + 4 * FourStars + 3 * ThreeStars + 2 * TwoStars + 1 * OneStars;
        }

        public int RatePeople()
        {
            return FiveStars + FourStars + ThreeStars + TwoStars + OneStars;
        }
    }

    public GameObject ButtonPrefab;

    public GameObject ButtonHolder;

    /// <summary>
    /// Buttons currently shown; every rebuild destroys these and starts a fresh list.
    /// </summary>
    List<GameObject> AllButtons;

    /// <summary>
    /// Last downloaded maps, kept so name searches and rating changes work without another request.
    /// </summary>
    List<MapData> MapList;

    public UnityEngine.UI.Text title;

    public EMOpenCloseMotion ErrorPanel;

    public EMOpenCloseMotion LoadingPanel;

    /// <summary>
    /// False only while the community list is shown or loading; ClearList sets it back to true.
    /// </summary>
    bool MyMap;

	// Use this for initialization
	void Start () {
        MyMap = true;
        AllButtons = new List<GameObject>();
        MapList = new List<MapData>();
    }

    public void Refresh()
    {
        ClearList();
        MyMap = false;
        LoadingPanel.Open();
        title.text = "Community Maps";
        StartCoroutine("PullList");
    }

    IEnumerator PullList()
    {
        string url = "http://mapserver.example/retr/maps";
        WWW geturl = new WWW(url);
        yield return geturl;

        // A ClearList call during the download sets MyMap to true, so the stale response is
        // ignored here.
        if (!MyMap)
        {
            if (geturl.error == null)
            {
                PopList(geturl.text);
                SortRating();
            }
            else
            {
                Debug.Log(geturl.error);
                ErrorPanel.Open();
            }
        }
        // Runs whether the request failed, succeeded or was dropped, so the loading panel never
        // stays open.
        LoadingPanel.Close();
    }

    public void PopList(string inpt)
    {
        JSONNode N = JSON.Parse(inpt);
        if(MapList != null)
        {
            MapList.Clear();
        }
        else
        {
            MapList = new List<MapData>();
        }
        var i = 0;
        if(N != null)
        {
            // Reads entries in array order and stops at the first one whose mapId reads as null,
            // or after index 2000, so at most 2001 maps are kept.
            while(N[i]["mapId"] != null && i <= 2000)
            {
                MapData temp = new MapData();
                temp.MapString = (string)N[i]["mapData"];
                temp.MapName = MapEncoder.GetMapName(temp.MapString);
                // A failed parse leaves the field at 0, so a missing or non-numeric count counts
                // as no votes.
                int.TryParse((string)N[i]["rating1Star"], out temp.OneStars);
                int.TryParse((string)N[i]["rating2Star"], out temp.TwoStars);
                int.TryParse((string)N[i]["rating3Star"], out temp.ThreeStars);
                int.TryParse((string)N[i]["rating4Star"], out temp.FourStars);
                int.TryParse((string)N[i]["rating5Star"], out temp.FiveStars);
                double.TryParse((string)N[i]["time"], out temp.TimeVal);
                int.TryParse((string)N[i]["mapId"], out temp.ID);
                MapList.Add(temp);
                i++;
            }
        }
        UpdateList();
    }

    /// <summary>
    /// Case-insensitive substring match on the map name, kept in MapList order; an empty search
    /// shows every map.
    /// </summary>
    public void Refresh(string Name)
    {
        ClearList();
        // ClearList has just set MyMap to true, so this restores the community state.
        MyMap = false;
        foreach(MapData md in MapList)
        {
            if(md.MapName.ToLower().Contains(Name.ToLower()))
            {
                GameObject tempButton = Instantiate(ButtonPrefab);
                tempButton.transform.SetParent(ButtonHolder.transform);
                tempButton.transform.localScale = Vector3.one;
                tempButton.GetComponent<MapButton>().Initialize(md.MapString, false, md.ID, md.TimeVal, md);
                AllButtons.Add(tempButton);
            }
        }
    }

    /// <summary>
    /// Adds one vote locally for ratings 1 to 5; any other value changes no count but still
    /// re-initializes the matching buttons. With duplicate IDs, the last match supplies the data.
    /// </summary>
    public void ChangeRating(int MapID, int Rating)
    {
        MapData newMap = new MapData();
        foreach(MapData md in MapList)
        {
            if(md.ID == MapID)
            {
                if(Rating == 1)
                {
                    md.OneStars++;
                }
                else if(Rating == 2)
                {
                    md.TwoStars++;
                }
                else if(Rating == 3)
                {
                    md.ThreeStars++;
                }
                else if(Rating == 4)
                {
                    md.FourStars++;
                }
                else if(Rating == 5)
                {
                    md.FiveStars++;
                }
                newMap = md;
            }
        }
        foreach(GameObject obj in AllButtons)
        {
            if(obj.GetComponent<MapButton>().MapID == MapID)
            {
                obj.GetComponent<MapButton>().Initialize(newMap.MapString, false, MapID, newMap.TimeVal, newMap);
            }
        }
    }

    /// <summary>
    /// Setting MyMap to true makes any PullList still downloading discard its response.
    /// </summary>
    public void ClearList()
    {
        MyMap = true;
        foreach(GameObject obj in AllButtons)
        {
            Destroy(obj);
        }
        AllButtons = new List<GameObject>();
    }

    public void SortRating()
    {
        // Highest mean rating first; b is compared to a to give descending order.
        MapList.Sort((a, b) => b.GetRatingValue().CompareTo(a.GetRatingValue()));
        UpdateList();
    }

    public void SortTime()
    {
        // Newest first. The conversion keeps the order of the raw values, so this matches sorting
        // TimeVal in descending order.
        MapList.Sort((a, b) => System.DateTime.FromFileTimeUtc((long)b.TimeVal).CompareTo(System.DateTime.FromFileTimeUtc((long)a.TimeVal)));
        UpdateList();
    }

    /// <summary>
    /// Rebuilds every button from MapList in its current order, which is how a sort becomes
    /// visible.
    /// </summary>
    void UpdateList()
    {
        foreach(GameObject obj in AllButtons)
        {
            Destroy(obj);
        }
        AllButtons = new List<GameObject>();
        foreach(MapData m in MapList)
        {
            GameObject tempButton = Instantiate(ButtonPrefab);
            tempButton.transform.SetParent(ButtonHolder.transform);
            tempButton.transform.localScale = Vector3.one;
            tempButton.GetComponent<MapButton>().Initialize(m.MapString, false, m.ID, m.TimeVal, m);
            AllButtons.Add(tempButton);
        }
    }
}
