using UnityEngine;

//This is the camera script for first person games
// Should be attached to the camera
public class CameraRotation : MonoBehaviour {

    
    //Includes both parent and camera
    private Quaternion camRotationX;
    private Quaternion camRotationY;
    //Camera variable
    public GameObject cam;
    //Testing angles for out of bounds check
    private float testAngle;
    //Backup variables for angle checks
    private Vector3 testVector;
    private Quaternion testRotation;
    //Neck object
    public GameObject neck;
    //Bool for if the player can use themselves to turn around
    private bool lateral;
    //Used for head movement
    public GameObject headGyro;
    public GameObject head;
    private Quaternion saveRotation;
    private Quaternion globalCamRotation;
    private bool jumping;
    //If the camera should use neck or itself to move
    public bool camSwitch;
    //Saved variables for switches
    private Quaternion camXsave;
    private Quaternion camYsave;
    private bool saved;
    //Few variables for head movement
    private int iterator;
    private GameObject dummyObject;

	// Use this for initialization
	void Start () {
        //Set starting variables
        iterator = 0;
        // The starting rotations are captured so the first Slerp begins from the current pose
        // instead of snapping.
        camRotationX = transform.localRotation;
        camRotationY = cam.transform.localRotation;
        lateral = true;
        saved = false;
	}

    // Update is called once per frame
    private void Update()
    {
        //This makes the cam move up and down, depending on mouse
        camRotationY = camRotationY * Quaternion.Euler(2f * -Input.GetAxis("Mouse Y"), 0, 0);

        //This checks to see if camRotation is possible to go behind 180, but past the set amount
        if (camRotationY.eulerAngles.x > 180 && camRotationY.eulerAngles.x < 280)
        {
            //Sets camera at maximum variance
            camRotationY = Quaternion.Euler(-80, 0, 0);
        }
        //Checks to see if camRotation is possible to go ahead of 180, but past the set amount
        else if (camRotationY.eulerAngles.x < 180 && camRotationY.eulerAngles.x > 70)
        {
            //Sets camera at the maximum variance
            camRotationY = Quaternion.Euler(70, 0, 0);
        }
        // The clamp above keeps pitch between -80 and 70 degrees. eulerAngles reports -80 as 280,
        // which is why the first test stops at 280. Input still accumulates while jumping or
        // camSwitch is set; only the smoothing pauses. A Slerp factor of 10 * deltaTime closes
        // about a sixth of the gap per frame at 60 fps.
        if(!jumping && !camSwitch)
        {
            //This lerps the camera to the new rotation. This allows for smooth movement
            cam.transform.localRotation = Quaternion.Slerp(cam.transform.localRotation, camRotationY, 10 * Time.deltaTime);
        }
        
    }
    public void setCamRotationX(Quaternion input)
    {
        camRotationX = input;
    }
    public void StartJumping()
    {
        // jumping stays true until RealignCamera(Quaternion) clears it. The float overload leaves
        // it set.
        jumping = true;
    }

    //First version of realigning the camera
    public void RealignCamera(Quaternion targetRotation)
    {
        //Sets both the camera and the player to the correct rotation
        camRotationX = Quaternion.Euler(0, -cam.transform.localEulerAngles.z, 0);
        testRotation = Quaternion.Euler(cam.transform.localEulerAngles.x, 0, 0);
        // The camera's current pitch becomes the new target, so smoothing resumes where the camera
        // is with no jump.
        camRotationY = testRotation;
        camRotationX = Quaternion.Euler(Vector3.zero);
        //Turn off jumping bool
        jumping = false;
    }

    //Used to determine how far off the camera is from the target
    private Quaternion rotationDifference(Quaternion startRotation, Quaternion endRotation)
    {
        // Angles are subtracted per axis and can wrap. For example, 10 minus 350 gives -340, which
        // Euler treats the same as 20.
        return Quaternion.Euler(endRotation.eulerAngles.x - startRotation.eulerAngles.x, endRotation.eulerAngles.y - startRotation.eulerAngles.y, endRotation.eulerAngles.z - startRotation.eulerAngles.z);
    }

    //Second version of realigning camera
    public void RealignCamera(float xOffset, float yOffset)
    {
        //Set variables
        camRotationX = transform.localRotation;
        camRotationY = cam.transform.localRotation;

        //Get offsets
        camRotationX *= Quaternion.Euler(0, camRotationY.eulerAngles.y, 0);
        // The camera's yaw is folded into the body's yaw. Afterwards X holds only yaw and Y holds
        // only pitch.
        camRotationX = Quaternion.Euler(0, camRotationX.eulerAngles.y, 0);
        camRotationY = Quaternion.Euler(camRotationY.eulerAngles.x, 0, 0);
    }

    public void turnOffLeftRightRotation()
    {
        lateral = false;
    }
}
