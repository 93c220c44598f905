/*
 * Keeps the hazard object chosen in the editor and removes it or turns it 90 degrees about z.
 */
using UnityEngine;

public class KillEditor : MonoBehaviour {
    private GameObject SelectedPoint;

    public void Select(GameObject obj)
    {
        SelectedPoint = obj;
    }

    public void Remove()
    {
        SelectedPoint.GetComponent<MapComponent>().Remove();
        // The object's MapComponent is told first, then the object is destroyed after one second
        // while the panel closes.
        Destroy(SelectedPoint, 1);
        gameObject.GetComponent<EMOpenCloseMotion>().Close();
    }

    public void Rotate()
    {
        SelectedPoint.transform.localEulerAngles = SelectedPoint.transform.localEulerAngles + new Vector3(0, 0, 90);
    }
}
