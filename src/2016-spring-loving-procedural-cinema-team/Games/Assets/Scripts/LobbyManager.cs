using UnityEngine;
using UnityEngine.Networking;

public class LobbyManager : NetworkBehaviour 
{
	public GameObject lobbyMenu;
	int playerCount;
	void Start () 
	{
		NetworkServer.Spawn(lobbyMenu);
	}


	public void StartGame()
	{
		print ("thing");
	}
}
