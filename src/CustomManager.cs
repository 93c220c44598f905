using UnityEngine;

public class CustomManager : MonoBehaviour {

    public GameObject CustomPrefab;
    private GameObject CurrentMap;

    //reference to the "SELECT MAP" panel
    public EMOpenCloseMotion SelectionPanel;

    //the parent container for player's maps
    public EMOpenCloseMotion MyPanel;

    //the panel for the win of the player's maps
    public EMOpenCloseMotion WinPanel;
    public EMOpenCloseMotion ComWin;

    public GameObject[] MapComponents;
    public GameObject[] Doors;

    public ChangeText MapTitle;
    public Camera Cam;
    private string CurrentMapString;
    public bool isMine;

    //the current ID of the custom level
    public int CurID;

    /// <summary>
    /// Builds a map from its encoded string; mine picks the win panel and analytics screen, id is
    /// kept for later use.
    /// </summary>
    public void LoadMap(string s, bool mine, int id)
    {
        isMine = mine;
        CurID = id;

        //create the instance of the map
        CurrentMap = Instantiate(CustomPrefab);
        CurrentMapString = s;
        CurrentMap.transform.localPosition = Vector3.zero;

        //map camera size and reset
        CurrentMap.GetComponent<MapObject>().MapSize = MapEncoder.GetCamSize(s);
        // Camera size comes from the map, so the editor grid and drag bounds follow it.
        Cam.orthographicSize = MapEncoder.GetCamSize(s);
        MapTitle.Change(MapEncoder.GetMapName(s));

        //retrieve the components list from the map data and load them in
        string[] comps = MapEncoder.GetComponents(s);

        if (!isMine)
        {
            FindObjectOfType<GameAnalytics>().SendScreen("Play Community Map");
        }
        else
        {
            FindObjectOfType<GameAnalytics>().SendScreen("Play Self User Map");
        }

        foreach (string c in comps)
        {
            //when the length is more than 4, read the information
            if(c.Length > 4)
            {
                Vector2 type = MapEncoder.GetType(c);
                Vector2 pos  = MapEncoder.GetPos(c);
                GameObject created = null;

                // Type x 7 means a door, where type y chooses the door prefab; otherwise type x
                // indexes MapComponents.
                if(type.x != 7)
                    created = Instantiate(MapComponents[(int)type.x]);
                else
                {
                    created = Instantiate(Doors[(int)type.y]);
                }

                // Parented before positioning so the position below is local to the map.
                created.transform.SetParent(CurrentMap.transform);

                if (created.GetComponent<PivotPoint>() != null)
                {
                    // For pivots, a nonzero y locks the pivot and stores y as its direction; zero
                    // leaves it free.
                    if (type.y != 0)
                    {
                        created.GetComponent<PivotPoint>().isFixed = true;
                        created.GetComponent<PivotPoint>().LockedDirection = (int)type.y;
                    }
                }
                else if(created.GetComponent<KillObject>() != null)
                {
                    // For kill objects y is a rotation in degrees.
                    created.transform.localEulerAngles = new Vector3(0, 0, type.y);
                }
                created.transform.localPosition = new Vector3(pos.x, pos.y, 0);
            }
        }

        //reset the rod's position and rotation
        GameObject.FindGameObjectWithTag("Rod").GetComponent<PivotRod>().Reset(0.25f);
    }

    public string GetMapString()
    {
        return CurrentMapString;
    }

    public GameObject GetMapObj()
    {
        return CurrentMap;
    }

    public void WinMap()
    {
        if (isMine)
        {
            //if it is the player's created maps, activate appropriate winning panel
            WinPanel.Open();
        }
        else
        {
            ComWin.Open();
            // Community wins also clear the previous rating.
            ComWin.GetComponent<Rating>().Reset();
        }
    }

    public void ExitMap()
    {
        //close the currently selected map and return to selection screen
        GameObject.FindGameObjectWithTag("Rod").GetComponent<PivotRod>().ChangeLevel();

        //also open things up
        Destroy(CurrentMap);
        SelectionPanel.Open();
        MyPanel.Close();
    }
}
