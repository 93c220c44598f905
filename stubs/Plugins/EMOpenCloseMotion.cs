// Stand-in for the EMOpenCloseMotion UI plug-in: a panel that moves open or closed. It keeps whether it
// is open and never deactivates its object, so scripts still find closed panels by tag.
using UnityEngine;

public class EMOpenCloseMotion : MonoBehaviour {

	public bool isOpen;

	public void Open () {
		isOpen = true;
	}

	public void Close () {
		isOpen = false;
	}

	public void SetStateToOpen () {
		isOpen = true;
	}

	public void SetStateToClose () {
		isOpen = false;
	}
}
