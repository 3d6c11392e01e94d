using UnityEngine;
using UnityEngine.Networking;
public class PlayerJoin : NetworkBehaviour {

	public GameObject lobbyMenu;
	// Use this for initialization
	void Start () {
		lobbyMenu = GameObject.Find ("Lobby Menu");
		// Only the server adds the player. "Lobby Menu" must carry Lobby.
		if (isServer) {
				JoinLobby ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public override void OnStartServer(){


	}
	void JoinLobby(){
		lobbyMenu.GetComponent<Lobby> ().PlayerLobbyAdd ();
	}
}
