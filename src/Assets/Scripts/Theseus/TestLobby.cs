using UnityEngine;
using UnityEngine.Networking;

public class TestLobby : NetworkBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnStartServer()
    {
        NetworkServer.Spawn(gameObject);
    }
}
