using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelButton : MonoBehaviour {
	public int index;
	public Text txt;
	public MapManager mgr;
	public GameObject MyPanel;
	Button b;
	public ColorBlock UnlColor;

	// Use this for initialization
	IEnumerator Start () {
		mgr = FindObjectOfType<MapManager>();
		b = gameObject.GetComponent<Button>();
		yield return new WaitForEndOfFrame();
		txt.text = "" + (index + 1);
		// Unlock keys follow MapManager: index 0 reads "UnlLvl0". A missing key reads 0, so the button
		// keeps its default colors.
		if(PlayerPrefs.GetInt("UnlLvl" + index) == 1){
			// The whole ColorBlock is replaced, so every state (normal, highlighted, pressed) uses
			// the unlocked colors.
			b.colors = UnlColor;
		}
	}
	public void ChangeLevel(){
		mgr.GoToMap(index);
		MyPanel.SetActive(false);
	}

}
