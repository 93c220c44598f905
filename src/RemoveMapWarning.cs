using UnityEngine;

public class RemoveMapWarning : MonoBehaviour {

	//button that will be removed
	private GameObject Button;

	//maps element
	public MyMaps Maps;

	//get button to remove
	public void Prep(GameObject MapButton) {
		// Remove needs this to have run first.
		Button = MapButton;
	}

	//remove button
	public void Remove() {
		//get map name
		string name = Button.GetComponent<MapButton>().GetName();
		
		//remove map of the name
		Maps.RemoveMap(name);

		// Rebuilds the unfiltered list, so any active search filter is dropped.
		Maps.Refresh();
	}
}
