/*
 * Animates a map piece in and out. Start collapses the scale to zero and gives the object an
 * Animator with the PointObject controller. Reset and Remove flip the Started and Ended bools, and
 * both need Start to have run.
 */
using UnityEngine;
using System.Collections;

public class MapComponent : MonoBehaviour 
{
    Vector3 InitScale;

    Animator Anim;

    // Use this for initialization
	void Start () 
    {
        transform.localScale = Vector3.zero;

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
    IEnumerator Rem()
    {
        while (transform.localScale.x > 0)
        {
            transform.localScale -= Vector3.one * Time.deltaTime;
            yield return true;
        }
        Destroy(gameObject);
    }
}
