/*
 * At start, zeroes its RectTransform's size delta and anchored position, so the element matches
 * its anchor rectangle exactly.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class KeepAnchor : MonoBehaviour {
	private RectTransform txt;

	void Start () {
		if (txt == null) {
			txt = gameObject.GetComponent<RectTransform>();
		}
		txt.sizeDelta = Vector2.zero;
		txt.anchoredPosition = Vector2.zero;
	}
}
