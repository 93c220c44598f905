/*
 * Copies Obj's position onto this object every frame. SetObj picks the target, and Obj must be set
 * before the first Update.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour 
{
    public GameObject Obj;

    public float InitRadius;

    public Effects escr;

	// Use this for initialization
	void Start () 
    {
	}
    public void ChangeRed()
    {
    }
    public void ChangeWhite()
    {
    }
	public void SetObj (GameObject ob) 
    {
        Obj = ob;
	}
	void Update () 
    {
        transform.position = Obj.transform.position;
	}
    public void SetZero()
    {
    }
}
