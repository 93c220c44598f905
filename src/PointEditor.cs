using UnityEngine;
using UnityEngine.UI;

public class PointEditor : MonoBehaviour {

	//currently selected object
	private GameObject SelectedPoint;

	//points script on sected point
	private PivotPoint SPoint;

	//buttons to set direain
	public Sprite FullSprite;
	public Sprite SUSprite;
	public Image [] Buttons;

	//select pivot point
	public void Select(GameObject obj) {

		//store selected
		SelectedPoint = obj;
		// Cached here; Remove and ChangeDir need Select to have run first.
		SPoint = obj.GetComponent<PivotPoint>();

		//update sprites
		foreach(Image b in Buttons) {
			// All buttons get the same sprite, chosen by whether the selected point is single-use.
			if(SPoint.SingleUse) {
				b.sprite = SUSprite;
			}
			else {
				b.sprite = FullSprite;
			}
		}
	}

	//remove stored pivot point
	public void Remove() {
		SelectedPoint.GetComponent<MapComponent>().Remove();

		//if the point is locked, remove the door as well
		if(SPoint.Lock) {
			// Only the first Door found is removed, so one door per map is assumed.
			Door doorComponent = FindObjectOfType<Door>();
			GameObject door = doorComponent != null ? doorComponent.gameObject : null;
			if(door != null) {
				door.GetComponent<MapComponent>().Remove();
				FindObjectOfType<DEditor>().Reset();
				Destroy(door, 1);
			}
		}
		// The point stays in the scene for one second after MapComponent.Remove.
		Destroy(SelectedPoint, 1);
	
		//close editor
		this.gameObject.GetComponent<EMOpenCloseMotion>().Close();
	}

	//change direction the locu can rotate
	public void ChangeDir(int val) {
		// A locked point is always left free to turn, whatever val is. Any val other than 0 or 1
		// locks it to -1.
		if(val == 0 || SPoint.Lock) {
			SPoint.isFixed = false;
			SPoint.LockedDirection = 0;
		}
		else {
			SPoint.isFixed = true;
			if(val == 1) {
				SPoint.LockedDirection = 1;
			}
			else {
				SPoint.LockedDirection = -1;
			}
		}

		//update graphic
		SPoint.UpdateGraphic();
	}
}
