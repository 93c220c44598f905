/*
 * Displays one map entry and, when clicked, loads it into the play panel. Initialize sets the
 * title from the encoded map string. Own maps lose their rating and time widgets, while community
 * maps lose the remove button and show a rating fill and their age.
 */
using UnityEngine;

public class MapButton : MonoBehaviour {
    private string MapString;
    public UnityEngine.UI.Text Title;
    public UnityEngine.UI.Text TimeDisplay;

    public GameObject RatingSprite;
    public GameObject TimeSprite;
    public UnityEngine.UI.Image RateValueSprite;

    public GameObject RemoveButton;

    private bool isMine;
    private float RatingVal;
    private int RNum;
    public int MapID;

    public void Initialize(string s, bool mine, int ID, double TimeInpt, GlobalMapList.MapData md)
    {
        Title.text = MapEncoder.GetMapName(s);
        isMine = mine;
        MapID = ID;
        MapString = s;
        if(isMine)
        {
            Destroy(RatingSprite);
            Destroy(TimeSprite);
            TimeDisplay.text = string.Empty;
        }
        else
        {
            // A 5-star mean fills the bar; a 4.33 mean fills it to about 0.87.
            RateValueSprite.fillAmount = md.GetRatingValue() / 5f;
            // For this display, TimeInpt is read as Unix milliseconds.
            System.TimeSpan span = System.DateTime.UtcNow.Subtract(FromUnixTime(TimeInpt));
            // These are TimeSpan components, not totals. A 90-minute age has Minutes 30 and Hours
            // 1, so it falls to the hours branch and shows "1 hours ago".
            if(span.Minutes < 1 && span.Hours < 1 && span.Days < 1)
            {
                TimeDisplay.text = "Submitted " + span.Seconds + " seconds ago.";
            }
            else if(span.Hours < 1 && span.Days < 1)
            {
                TimeDisplay.text = "Submitted " + span.Minutes + " minutes ago.";
            }
            else if(span.Days < 1)
            {
                TimeDisplay.text = "Submitted " + span.Hours + " hours ago.";
            }
            else
            {
                TimeDisplay.text = "Submitted " + span.Days + " days ago.";
            }
            Destroy(RemoveButton);
        }
    }

    public System.DateTime FromUnixTime(double unixTime)
    {
        // The value is truncated to whole milliseconds before it is added to the Unix epoch in
        // UTC.
        return new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds((long)unixTime);
    }

    public void Click()
    {
        // Finds the play and selection panels by tag on each click. It passes the map string,
        // ownership and ID to the loader, then swaps the panels.
        GameObject.FindGameObjectWithTag("CustomPlay").GetComponent<CustomManager>().LoadMap(MapString, isMine, MapID);
        GameObject.FindGameObjectWithTag("CustomPlay").GetComponent<EMOpenCloseMotion>().Open();
        GameObject.FindGameObjectWithTag("SelectionPanel").GetComponent<EMOpenCloseMotion>().Close();
    }

    public string GetName()
    {
        return MapEncoder.GetMapName(MapString);
    }
}
