using UnityEngine;

public class DestroyTimed : MonoBehaviour 
{
    public float LifeTime;

	// Use this for initialization
	void Start () 
    {
        // Destroys the object LifeTime seconds after Start.
        Destroy(gameObject, LifeTime);
	}
}
