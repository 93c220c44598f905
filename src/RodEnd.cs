/*
 * Controls a rod end's appear and disappear animation. Start attaches the PointObject controller,
 * and Reset or Remove toggle the Started and Ended bools.
 */
using UnityEngine;

public class RodEnd : MonoBehaviour 
{
    Animator Anim;

	// Use this for initialization
	void Start () 
    {
        Anim = gameObject.GetComponent<Animator>();
        if (Anim == null)
        {
            Anim = gameObject.AddComponent<Animator>();
        }
        Anim.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("PointObject");
	}
    public void Reset()
    {
        Anim.SetBool("Ended", false);
        Anim.SetBool("Started", true);
    }
    public void Remove()
    {
        Anim.SetBool("Started", false);
        Anim.SetBool("Ended", true);
    }
}
