using UnityEngine;
using UnityEngine.Networking;
public class LobbyInstantiate : NetworkBehaviour {

	public GameObject lobbyMenu;
	int playerCount;
	// Use this for initialization
	void Start () {
		// Only the server spawns. lobbyMenu needs a NetworkIdentity.
		if (isServer) {
			NetworkServer.Spawn(lobbyMenu);
		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
