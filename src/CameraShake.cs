using UnityEngine;

public class CameraShake : MonoBehaviour 
{
	// Amplitude of the shake. A larger value shakes the camera harder.
	public float shakeAmount = 0.7f;
	public Transform camTransform;
	
	// How much to shake on start

    public float ShakeMag;

    private float shake;

    private bool ended;

    public float decreaseFactor = 1.0f;
    
    private Vector3 originalPos;
	
	void Awake()
    {
		if (camTransform == null) 
        {
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
	}
	void OnEnable()
    {
		// Captured on enable. Every shake is an offset around this position.
		originalPos = camTransform.localPosition;
	}
    public void Shake()
    {
        shake = ShakeMag;
        ended = false;
    }
	void end()
    {
        shake = 0;
        camTransform.localPosition = originalPos;
        ended = true;
    }
	// Update is called once per frame
	void Update()
    {
		if (shake > 0)
        {
			// The offset shrinks with the remaining shake. With ShakeMag 1 and decreaseFactor 1,
			// it fades out over about one second.
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount * shake;
			shake -= Time.deltaTime * decreaseFactor;
            
		}
        else if(!ended)
        {
            end();
        }
    }
}
