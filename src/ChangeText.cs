using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Sits beside a UI Text. Change fades the text out, swaps it and fades it back in; ChangeImmediate
/// stops that fade and shows the new text at once.
/// </summary>
public class ChangeText : MonoBehaviour {

	public float FadeTime = 0.3f;

	public void Change (string s) {
		StopCoroutine("Fade");
		StartCoroutine("Fade", s);
	}

	public void ChangeImmediate (string s) {
		StopCoroutine("Fade");
		Show(s, 1f);
	}

	void Show (string s, float alpha) {
		Text txt = gameObject.GetComponent<Text>();
		txt.text = s;
		txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, alpha);
	}

	IEnumerator Fade (string s) {
		Text txt = gameObject.GetComponent<Text>();
		// Half the time fading out, half fading back in with the new text.
		for (float t = 0; t < FadeTime / 2f; t += Time.deltaTime) {
			Show(txt.text, 1f - t / (FadeTime / 2f));
			yield return null;
		}
		for (float t = 0; t < FadeTime / 2f; t += Time.deltaTime) {
			Show(s, t / (FadeTime / 2f));
			yield return null;
		}
		Show(s, 1f);
	}
}
