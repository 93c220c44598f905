/*
 * Clicking the background clears the map editor's selection by passing it null.
 */
using UnityEngine;

public class EditorBackground : MonoBehaviour
{
    private MapEditor escr;

    private void Start()
    {
        escr = GameObject.FindGameObjectWithTag("EditControl").GetComponent<MapEditor>();
    }

    public void Click()
    {
        Debug.Log("Click");
        escr.Select(null);
    }
}
