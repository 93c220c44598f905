/*
 * Holds shared colours, effect prefabs, audio clips, sprites and spin values set in the editor.
 * Scripts such as BounceObject, Door and KillObject find it by the effects tag and read these
 * fields.
 */
using UnityEngine;

public class Effects : MonoBehaviour 
{
    //Pivot Stuff
    public GameObject PivotTapEffect;
    public Color PivotGoal;
    public Color PivotSelected1;
    public Color PivotSelected2;
    public Color PivotUnselected;
    public Color PivotUsed;
    public GameObject KillEffect;
    public GameObject pkillEffect;
    public GameObject cpKillEffect;
    public Color KillColor;
    public Color LockedBlue;
    public Color LockedGreen;
	public GameObject GoalEffect;
    public Color BounceColor;
    public GameObject BounceEffect;

    public Color LockUnused;
    public Color LockUsed;
    public float LockSpin1;
    public float LockSpin2;

    public Color DoorColor;

    /// <summary>
    /// The shown callers play these clips at the world origin through PlayClipAtPoint.
    /// </summary>
    public AudioClip BounceAudio;
    public AudioClip MoveAudio;
    public AudioClip ResetAudio;
    public AudioClip WinAudio;
    public AudioClip LockPointAudio;
    public AudioClip UnlockAudio;
    public AudioClip TapAudio;
    
    public AudioClip ShrinkAudio;

    public Sprite SUSprite;
    public Sprite RegSprite;

    public Color LightRed;
    public Color LightWhite;
}
