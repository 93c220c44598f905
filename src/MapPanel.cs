/*
 * Rebuilds a grid of level buttons, one per AllMaps entry of the map manager, giving each button
 * its index and this panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapPanel : MonoBehaviour {
	public MapManager mscr;
	public GameObject MapButton;
	public float XDist, YDist;
	public List<GameObject> Buttons;


	// Use this for initialization
	void Start () {
		Buttons = new List<GameObject>();
	}

	public void Refresh ()
	{
		int lim = mscr.AllMaps.Length;
		foreach(GameObject go in Buttons)
		{
			Destroy(go);
		}
		Buttons.Clear();
		Buttons = new List<GameObject>();
		for(int i = 0; i < lim; i++)
		{
			GameObject b = Instantiate(MapButton);
			Buttons.Add(b);
			b.transform.SetParent(transform);
			b.transform.localScale = Vector3.one;
			b.GetComponent<LevelButton>().index = i;
			b.GetComponent<LevelButton>().MyPanel = gameObject;
			int AmountF = Mathf.FloorToInt(i / 5f);
			// Buttons sit five per row: i = 7 gives column 7 % 5 = 2 and row 1, at (60 + 2·XDist,
			// 125 − YDist).
			b.transform.localPosition = new Vector3(60 + XDist * (i % 5), 125 - AmountF * YDist,0);
		}

	}
}
