/*
 * Works as a lock opened by keys. It counts the scene's PivotPoint objects marked Lock, and each
 * Use call counts one key. The last key disables every child collider, plays bounce effects and
 * animates the door away through MapComponent. Reset re-enables the colliders and replays the
 * appearing animation.
 */
using UnityEngine;

public class Door : MonoBehaviour 
{
    MapObject mscr;
    Effects escr;
    Vector3 InitScale;

    SpriteRenderer[] Children;

    int RequiredKeys;
    int KUsed;

    MapComponent Ma;

	// Use this for initialization
	void Start () 
    {
        PivotPoint[] pp = FindObjectsOfType<PivotPoint>();

        Ma = gameObject.GetComponent<MapComponent>();
        for (int i = 0; i < pp.Length; i++)
        {
            if (pp[i].Lock)
            {
                RequiredKeys++;
            }
        }

        KUsed = 0;
        escr = GameObject.FindGameObjectWithTag("effects").GetComponent<Effects>();
        Children = gameObject.transform.GetComponentsInChildren<SpriteRenderer>();
        foreach (var cld in Children)
        {
            cld.color = escr.DoorColor;
        }
	}

    public void Recalibrate()
    {
        PivotPoint[] pp = FindObjectsOfType<PivotPoint>();

        // Zeroing first keeps repeated calls from adding to the previous count.
        RequiredKeys = 0;

        Ma = gameObject.GetComponent<MapComponent>();

        for (int i = 0; i < pp.Length; i++)
        {
            if (pp[i].Lock)
            {
                RequiredKeys++;
            }
        }
    }
    public void Reset()
    {
        KUsed = 0;
        foreach (var cld in Children)
        {
            cld.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
        Ma.Reset();
    }

    public void Use()
    {
        KUsed++;
        // With RequiredKeys 3, the first two uses play the lock sound and the third opens. With 0
        // keys, the first use opens.
        if (KUsed < RequiredKeys)
        {
            AudioSource.PlayClipAtPoint(escr.LockPointAudio, Vector3.zero, 0.2f);
        }
        else
        {
            AudioSource.PlayClipAtPoint(escr.UnlockAudio, Vector3.zero, 0.25f);
            //Open door
            foreach (var child in Children)
            {
                // Each child sprite needs a BoxCollider2D and a BounceObject, or GetComponent
                // returns null here.
                child.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                child.gameObject.GetComponent<BounceObject>().UseEffect();
            }
            Ma.Remove();
        }
    }
}
