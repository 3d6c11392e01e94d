/*
 * Keeps a lobby entry's name, parent and anchor synchronized over the network. Each hook stores
 * the new value and applies it to the UI, and OnStartClient applies the current values directly.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class PlayerInfoUpdate : NetworkBehaviour {
	[SyncVar (hook = "OnNameChange")]public string name;
	[SyncVar (hook = "OnParentChange")]public NetworkInstanceId parentId;
	[SyncVar (hook = "OnPositionChange")]public Vector2 anchorOffsetMax;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public override void OnStartClient(){
		base.OnStartClient ();
		transform.SetParent (GameObject.Find ("Lobby Menu").transform);
		SetLobbyParent (GameObject.Find ("Lobby Menu"));
		OnNameChange (name);
		OnPositionChange (anchorOffsetMax);

	}
	void OnNameChange(string input){
		name = input;
		print ("OnNameChange");
		GetComponentInChildren<Text> ().text = input;
	}
	public void SetPosition(Vector2 input){
		print ("SetPosition");
		anchorOffsetMax = input;
	}
	void OnPositionChange(Vector2 input){
		anchorOffsetMax = input;
		GetComponent<RectTransform> ().anchorMax = input;
		// An anchorMax of (0.9, 0.8) gives an anchorMin of (0.1, 0.7); zeroed offsets make the
		// rect fill exactly that band.
		GetComponent<RectTransform> ().anchorMin = new Vector2 (0.1f, input.y - 0.1f);
		GetComponent<RectTransform>().offsetMax = Vector2.zero;
		GetComponent<RectTransform>().offsetMin = Vector2.zero;
	}
	public void SetLobbyParent(GameObject parent){
		print ("SetLobbyParent " + GetComponentInChildren<Text>().text);	
		// Only the parent's netId is synchronized; OnParentChange resolves it to the local object
		// on each client.
		parentId = parent.GetComponent<NetworkIdentity> ().netId;

	}
	void OnParentChange(NetworkInstanceId input){
		parentId = input;
		print ("OnParentChange" + GetComponentInChildren<Text>().text);
		transform.SetParent (ClientScene.FindLocalObject (input).transform);
	}
}
