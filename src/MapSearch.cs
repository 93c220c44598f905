/*
 * Sends a search to either the player's own list or the community list, depending on the isMine
 * flag; MyList and GList set that flag.
 */
using UnityEngine;

public class MapSearch : MonoBehaviour {
    public MyMaps Mscr;
    public GlobalMapList Gscr;
    public UnityEngine.UI.InputField ifield;

    public bool isMine;

	// Use this for initialization
	void Start () {
        isMine = true;
	}
	
    /// <summary>
    /// This searches the list already loaded, so the community search filters the last download.
    /// </summary>
    public void Search()
    {
        if(isMine)
        {
            Mscr.Refresh(ifield.text);
        }
        else
        {
            Gscr.Refresh(ifield.text);
        }
    }

    public void MyList()
    {
        isMine = true;
    }

    public void GList()
    {
        isMine = false;
    }

    public void ClearSearch()
    {
        ifield.text = string.Empty;
    }
}
