/*
 * Mute toggle. Volume starts on at each launch, and a saved VolumeOff flag of 1 makes Start toggle
 * once to mute. Each ToggleSound swaps the global listener volume between 0 and 1, changes the
 * icon and saves the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {

	public Sprite On;
	public Sprite Off;
	public Image img;

	private bool isOn = true;

	void Start () {
		isOn = true;
		AudioListener.volume = 1f;

		img = gameObject.GetComponent<Image>();
		if (img == null) {
			Debug.Log("Didn't Find Image component...");
		}

		if (PlayerPrefs.HasKey("VolumeOff") && PlayerPrefs.GetInt("VolumeOff") == 1){
			ToggleSound();
		}
	}

	public void ToggleSound () {
		isOn = !isOn;
		if (!isOn){
			AudioListener.volume = 0f;
			img.sprite = Off;
			PlayerPrefs.SetInt("VolumeOff", 1);
		} else {
			AudioListener.volume = 1f;
			img.sprite = On;
			PlayerPrefs.SetInt("VolumeOff", 0);

		}
		PlayerPrefs.Save();
	}
}
