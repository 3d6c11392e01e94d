using UnityEngine;

public class ANIM_CamLook : MonoBehaviour {

	public GameObject player;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Faces the player every frame, with world up as up.
		transform.rotation = Quaternion.LookRotation ((player.transform.position - transform.position).normalized);
	}
}
