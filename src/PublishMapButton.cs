using UnityEngine;

//used when the publish button is pressed on the win panel of the player's own maps
public class PublishMapButton : MonoBehaviour {

	//manager holding the map being played
	public CustomManager Manager;

	//connection that uploads maps
	public ServerConnection Server;

	//send the map being played to the server
	public void Click() {
		Server.TryUpload(Manager.GetMapString());
	}
}
