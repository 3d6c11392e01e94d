/*
 * On the server only, spawns the lobby menu object across the network.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LobbyManager : NetworkBehaviour 
{
	public GameObject lobbyMenu;
	int playerCount;
	void Start () 
	{
		if (isServer)
		{
			NetworkServer.Spawn(lobbyMenu);
		}
	}


	public void StartGame()
	{
		print ("thing");
	}
}
