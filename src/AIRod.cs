/*
 * Spins a two-ended rod about whichever end is the pivot. The pivot end is parented to the map,
 * the rod to that end, and the free end to the rod, so turning the pivot's local z angle swings
 * the whole chain. ChangePivot swaps this parenting to anchor the other end at a map position,
 * optionally reversing spin. Touching another Rod-tagged object resets the level.
 */
using UnityEngine;
using System.Collections;

public class AIRod : MonoBehaviour
{
    public GameObject H1;
    public GameObject H2;
    public Transform CurrentPivot;
    public float RotateSpeed;
    public int Direction = 1; //1 = CCW, -1 = CW
    public Vector3 InitialRotation;
    public Vector3 InitPos;
    public Effects escr;
    public int AIIndex;

    public GameObject Mp;

    /// <summary>
    /// Records H2's starting local rotation and position for Reset, then after the frame ends
    /// writes that rotation back.
    /// </summary>
    IEnumerator Start() 
    {
        InitialRotation = H2.transform.localEulerAngles;
        escr = GameObject.FindGameObjectWithTag("effects").GetComponent<Effects>();
        Mp = GameObject.FindGameObjectWithTag("Map");

        InitPos = H2.transform.localPosition;

        yield return new WaitForEndOfFrame();

        H2.transform.localEulerAngles = InitialRotation;
    }
	void FixedUpdate () 
    {
        if (CurrentPivot != null)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so RotateSpeed 90 with a 0.02
            // s step turns the pivot 1.8 degrees per step.
            CurrentPivot.localEulerAngles += Vector3.forward * Time.deltaTime * RotateSpeed * Direction;
        }
        // Keeps the rod's centre 0.75 units from the pivot with no rotation of its own, so only
        // the pivot's angle sets its heading.
        if (CurrentPivot == H1.transform)
        {
            transform.localPosition = new Vector3(0.75f, 0f, 0f);
            transform.localEulerAngles = Vector3.zero;
        }
        else if (CurrentPivot == H2.transform)
        {
            transform.localPosition = new Vector3(-0.75f, 0f, 0f);
            transform.localEulerAngles = Vector3.zero;
        }
	}
    public void Reset()
    {
        Direction = 1;
        CurrentPivot = H2.transform;
        H2.transform.parent = Mp.transform;
        transform.parent = H2.transform;
        H1.transform.parent = transform;
        H2.transform.localEulerAngles = InitialRotation;
        H2.transform.localPosition = InitPos;

        transform.localPosition = new Vector3(-0.75f, 0f, 0f);
        H1.transform.localPosition = new Vector3(0.75f, 0f, 0f);
        // Reset has just made H2 the pivot, so this call swaps to H1 as the pivot, placed at
        // InitPos.
        ChangePivot(InitPos, false);
    }
    public void ChangePivot(Vector3 pos, bool Change)
    {
        if (Change)
        {
            Direction *= -1;
        }

        if (CurrentPivot == H2.transform)
        {
            CurrentPivot = H1.transform;

            H1.transform.parent = Mp.transform;
            transform.parent = H1.transform;
            H2.transform.parent = transform;

            H1.transform.localPosition = pos;
            transform.localPosition = new Vector3(0.75f, 0f, 0f);
            H2.transform.localPosition = new Vector3(-0.75f, 0f, 0f);
        }
        else
        {
            CurrentPivot = H2.transform;

            H2.transform.parent = Mp.transform;
            transform.parent = H2.transform;
            H1.transform.parent = transform;

            H2.transform.localPosition = pos;
            transform.localPosition = new Vector3(-0.75f, 0f, 0f);
            H1.transform.localPosition = new Vector3(0.75f, 0f, 0f);
        }
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.transform.tag == "Rod")
        {
            GameObject.FindGameObjectWithTag("Map").GetComponent<MapObject>().ResetLevel();
        }
    }
}
