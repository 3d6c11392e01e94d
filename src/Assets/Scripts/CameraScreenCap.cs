using UnityEngine;

public class CameraScreenCap : MonoBehaviour {

	private int iterator;
	// Use this for initialization
	void Start () {
		iterator = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Writes one numbered file per frame: screenshot0.png, then screenshot1.png, and so on.
		Application.CaptureScreenshot (("screenshots/screenshot" + iterator + ".png"));
		iterator++;
	}
}
