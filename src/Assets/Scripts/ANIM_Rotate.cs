using UnityEngine;

public class ANIM_Rotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins about world up at 30 degrees per second regardless of frame rate.
		transform.RotateAround (transform.position, new Vector3 (0f, 1f, 0f), 30 * Time.deltaTime);
	}
}
