/*
 * Spawns one networked player panel per call and stacks the panels down the screen.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Lobby : NetworkBehaviour 
{
	int playerCount;
	public GameObject canvasPrefab;
	public GameObject panelPrefab;

	GameObject instantiateObject;
	// Use this for initialization
	void Start () 
	{
		
	}

	public void PlayerLobbyAdd()
	{
		instantiateObject = Instantiate (panelPrefab);
		NetworkServer.Spawn(instantiateObject);

		instantiateObject.GetComponent<PlayerInfoUpdate> ().SetLobbyParent (this.gameObject);
		// Positions use the count before it is incremented, so the first panel sits at y 0.95 and
		// is named Player 1, and the second sits at 0.80 as Player 2.
		instantiateObject.GetComponent<PlayerInfoUpdate> ().SetPosition (new Vector2(.95f, .95f - (.15f * playerCount)));
		playerCount ++;
		instantiateObject.GetComponentInChildren<PlayerInfoUpdate> ().name = "Player " + playerCount;
	}
}
