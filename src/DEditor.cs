using System.Collections.Generic;
using UnityEngine;

public class DEditor : MonoBehaviour {

    private GameObject SelectedObj;

    public int CurrentType = 0;

    public GameObject[] DoorTypes;

    public void Select(GameObject obj)
    {
        SelectedObj = obj;
    }

    public void Reset()
    {
        CurrentType = 0;
    }

    public int GetValue()
    {
        return CurrentType;
    }

    /// <summary>
    /// Swaps the selected door for one of another type at the same local position; requires a
    /// selected object.
    /// </summary>
    public void ChangeType(int id)
    {
        //spin off another door of different type
        if(id != CurrentType)
        {
            CurrentType = id;
            Vector3 savedPos = SelectedObj.transform.localPosition;

            //remove self from place
            SelectedObj.GetComponent<MapComponent>().Remove();
            // Destroyed after a one second delay, so the old object lingers briefly beside the new
            // one.
            Destroy(SelectedObj, 1);

            SelectedObj = Instantiate(DoorTypes[id]);

            // The editor selects the new door's button child, matching what tapping would select.
            FindObjectOfType<MapEditor>().Select(SelectedObj.GetComponentInChildren<PivotButton>().gameObject);
            SelectedObj.transform.SetParent(FindObjectOfType<MapObject>().transform);
            // Placed after parenting, so the position is local to the map.
            SelectedObj.transform.localPosition = savedPos;
        }
    }
}
