/*
 * While the map editor is editing, dragging this object moves its Parent to the mouse position,
 * snapped to a grid and kept inside bounds chosen by the camera size.
 */
using UnityEngine;

public class ComponentEditor : MonoBehaviour {

    public GameObject Parent;
    public float Fraction;
    private MapEditor editr;
    private Camera cam;

	private void Start ()
    {
        editr = GameObject.FindGameObjectWithTag("EditControl").GetComponent<MapEditor>();
        cam = Camera.main;
	}

    public void OnMouseDrag()
    {
        if (editr.isEditing)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            
            // Snaps to steps of 1/Fraction: with Fraction 4 and a mouse x of 1.13, 1.13*4=4.52
            // rounds to 5, giving 1.25.
            float newX = Mathf.Round(mousePos.x * Fraction) / Fraction;
            float newY = Mathf.Round(mousePos.y * Fraction) / Fraction;

            // Only a size of exactly 4 selects the smaller area; any other size uses the wider
            // one.
            if (cam.orthographicSize == 4.0f)
            {
                newX = Clamp(newX, -4.5f, 4.5f);
                newY = Clamp(newY, -1.5f, 1.5f);
            }
            else
            {
                newX = Clamp(newX, -6.0f, 6.0f);
                newY = Clamp(newY, -3.0f, 3.0f);
            }

            Parent.transform.localPosition = new Vector3(newX, newY, 0);
        }
    }
    
    private float Clamp(float val, float min, float max)
    {
        val = Mathf.Max(val, min);
        val = Mathf.Min(val, max);
        return val;
    }
}
