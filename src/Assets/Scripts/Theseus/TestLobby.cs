using UnityEngine;
using UnityEngine.Networking;

public class TestLobby : NetworkBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public override void OnStartServer()
    {
        // OnStartServer runs only on the server, which spawns this object on the clients.
        NetworkServer.Spawn(gameObject);
    }
}
