using UnityEngine;

public class ParentOffset : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Pins local yaw to 180 every frame while keeping pitch and roll.
		transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, 180, transform.localRotation.eulerAngles.z);
	}
}
