/*
 * Colours a bouncer or door segment and registers it with the ray collider list as kind 4. When a
 * player or AI rod enters its trigger, it plays an effect and a sound and reverses that rod's
 * spin.
 */
using UnityEngine;

public class BounceObject : MonoBehaviour 
{
    MapObject mscr;
    public Effects escr;

    RayColliders rc;

    public bool isDoor;

	// Use this for initialization
	void Start () 
    {
        rc = GameObject.FindGameObjectWithTag("Colliders").GetComponent<RayColliders>();
        rc.AddCollider(gameObject, 4);

        escr = GameObject.FindGameObjectWithTag("effects").GetComponent<Effects>();
        if (!isDoor)
        {
            gameObject.GetComponent<SpriteRenderer>().color = escr.BounceColor;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().color = escr.DoorColor;
        }
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        PivotRod p = col.gameObject.GetComponent<PivotRod>();
        AIRod ai = col.gameObject.GetComponent<AIRod>();

        // An object carrying both rod scripts gets both directions flipped.
        if (p != null || ai != null)
        {
            Instantiate(escr.BounceEffect, transform.position, Quaternion.identity);
            
            AudioSource.PlayClipAtPoint(escr.BounceAudio, Vector3.zero);

            if (p != null)
            {
                p.Direction *= -1;
            }
            if (ai != null)
            {
                ai.Direction *= -1;
            }
        }
    }
    /// <summary>
    /// Door calls this on each child as it opens.
    /// </summary>
    public void UseEffect()
    {
        Instantiate(escr.BounceEffect, transform.position, Quaternion.identity);
    }
}
