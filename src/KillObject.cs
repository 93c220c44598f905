/*
 * Marks a hazard. It colours the object and registers it with the ray collider list as kind 1 for
 * full, 2 for partial or 3 for corner. When the player's PivotRod enters it, it spawns a death
 * effect, raises the saved death count, checks death achievements and resets the level.
 */
using UnityEngine;

public class KillObject : MonoBehaviour 
{
    MapObject mscr;
    public Effects escr;

    public bool isPartial;
    public bool CornerPart;

    RayColliders rc;

	// Use this for initialization
	void Start () 
    {
        mscr = GameObject.FindGameObjectWithTag("Map").GetComponent<MapObject>();
        escr = GameObject.FindGameObjectWithTag("effects").GetComponent<Effects>();
        gameObject.GetComponent<SpriteRenderer>().color = escr.KillColor;

        rc = GameObject.FindGameObjectWithTag("Colliders").GetComponent<RayColliders>();
        // CornerPart takes precedence, so a corner piece is kind 3 even when isPartial is false.
        if (isPartial && !CornerPart)
        {
            rc.AddCollider(gameObject, 2);
        }
        else if (CornerPart)
        {
            rc.AddCollider(gameObject, 3);
        }
        else
        {
            rc.AddCollider(gameObject, 1);
        }
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        PivotRod p = col.gameObject.GetComponent<PivotRod>();

        // Once the map has ended, contacts are ignored, so a finished level is not reset.
        if (p != null && !mscr.Ended)
        {
            if (!isPartial)
            {
                Instantiate(escr.KillEffect, transform.position, Quaternion.identity);
            }
            else
            {
                float rot = transform.eulerAngles.z;
                GameObject effrot = null;
                if (CornerPart)
                {
                    effrot = Instantiate(escr.cpKillEffect, transform.position, Quaternion.identity);
                }
                else
                {
                    effrot = Instantiate(escr.pkillEffect, transform.position, Quaternion.identity);
                }
                // Converts the piece's z angle to radians and negates it, so 90 degrees gives
                // about -1.571.
                effrot.GetComponent<ParticleSystem>().startRotation = -1f * (rot * Mathf.Deg2Rad);
            }
            int deaths = PlayerPrefs.GetInt("NumDeaths");
            deaths++;
            PlayerPrefs.SetInt("NumDeaths", deaths);
            Achievements.TryUnlockDeaths(deaths);

            mscr.ResetLevel();
        }
    }
	
}
