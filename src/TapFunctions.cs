/*
 * Each new left-click is hit-tested at its world position. Outside editing, tapping a pivot that
 * is neither a goal nor fixed toggles it, plays the tap sound and spawns particles. While editing,
 * the click instead selects the pivot or whatever object was hit. Clicking empty space left of x
 * 4.5 clears the selection.
 */
using UnityEngine;


public class TapFunctions : MonoBehaviour {

    public GameObject ParticleTap;
    private Effects escr;
    public AudioSource asr;
    public MapEditor editor;
	
    private void Start ()
    {
        escr = GameObject.FindGameObjectWithTag("effects").GetComponent<Effects>();
    }

	// Update is called once per frame
	private void Update ()
    {
		if (Input.GetMouseButtonDown(0))
        {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D collider = Physics2D.OverlapPoint(mousePos);

            if(collider)
            {
                // Only colliders on a child object are handled, because the pivot component is
                // looked up on the collider's parent.
                if(collider.transform.parent != null)
                {
                    //if pivot is pressed down
                    PivotPoint pv = collider.transform.parent.GetComponent<PivotPoint>();
                    if(pv != null)
                    {
                        // Goal and fixed pivots ignore taps outside editing. While editing, the
                        // else branch selects the pivot instead of toggling it.
                        if(!pv.IsGoal && !editor.isEditing && !pv.isFixed)
                        {
                            //toggle the pivot
                            pv.Toggle(1);

                            if (escr.TapAudio != null)
                                AudioSource.PlayClipAtPoint(escr.TapAudio, Vector3.zero, 0.3f);

                            //show the explosive particle effect
                            Instantiate(ParticleTap, pv.transform.position, Quaternion.identity);
                        }
                        else if(editor.isEditing)
                        {
                            editor.Select(pv.gameObject);
                        }
                    }
                    else
                    {
                        if (editor.isEditing)
                        {
                            editor.Select(collider.gameObject);
                        }
                    }
                }
            }
            else if (editor.isEditing && mousePos.x < 4.5f)
            {
                // Empty clicks at x 4.5 or beyond leave the selection unchanged.
                editor.Select(null);
            }
        }
	}
}
