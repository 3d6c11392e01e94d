using UnityEngine;

//This one class spans two maps
// Run The Line uses it to display the UI indicator
// Roman Numerals uses it to display the impact mark
public class Flag_Face_Indicator : MonoBehaviour {

    //This is the object the UI faces at, so it appears active
    public GameObject camera;
    /// <summary>
    /// scaleRatio is the distance to the camera divided by scalar. At 20 units with scalar 10 it is
    /// 2, so the indicator doubles in size and rises 5.5 units, keeping its on-screen size steady.
    /// </summary>
    float scaleRatio;
    //Editor variable, should be changed per object
    public float scalar;

	// Use this for initialization
	void Start () {
        //Get camera
        camera = Camera.main.gameObject;
	}
	
	// Update is called once per frame
	void Update () {

        //Make it always face player camera
        transform.LookAt(camera.transform.position, camera.transform.up);
        //Make the UI local position at 0-0-0, so it can rapidly change direction
        transform.localPosition = Vector3.zero;
        // LookAt points forward at the camera, and the 180-degree turn flips it so the front faces
        // the viewer.
        transform.RotateAround(transform.position, transform.up, 180f);
        //Determine scaling
        scaleRatio = (transform.position - camera.transform.position).magnitude;
        //Divide by the same scalar as the pick-up area of the flag (IMPORTANT, ALWAYS CHANGE IF SPECIFICS OF OBJECT CHANGE)
        scaleRatio /= scalar;
        //Move UI just above camera
        transform.Translate(camera.transform.up * (scaleRatio * 2.75f), Space.World);
        //Apply scale
        transform.localScale = new Vector3(scaleRatio, scaleRatio, scaleRatio);
    }

    //This picks up the current main camera
    public void FindCameraMain()
    {
        // Start captures the main camera only once, so call this after the main camera changes.
        camera = Camera.main.gameObject;
    }
}
