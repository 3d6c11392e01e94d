using UnityEngine;

public class TestFaceScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Forward points along the line from the camera to this object, facing away from the
        // camera.
        transform.rotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position);

    }
}
