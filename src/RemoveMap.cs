/*
 * Opens the tagged remove panel and hands it the parent map button whose saved map it deletes.
 */
using UnityEngine;

public class RemoveMap : MonoBehaviour {

	//load the remove warning panel
	public void Click() {
		GameObject.FindGameObjectWithTag("RemovePanel").GetComponent<EMOpenCloseMotion>().Open();
		
		// The parent must carry MapButton, since the warning reads the map name there.
		GameObject.FindGameObjectWithTag("RemovePanel").GetComponent<RemoveMapWarning>().Prep(this.gameObject.transform.parent.gameObject);
	}
}
