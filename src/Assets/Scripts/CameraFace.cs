using UnityEngine;

public class CameraFace : MonoBehaviour {

	private GameObject targetObject;
	// Use this for initialization
	void Start () {
		targetObject = Camera.main.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		// Turns toward the main camera, cached at Start, every frame.
		transform.LookAt (targetObject.transform.position);
	}
}
