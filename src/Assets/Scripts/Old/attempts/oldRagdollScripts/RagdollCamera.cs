/*
 * Eases a camera rig toward two target rotations each frame: camRotationX for this object's local
 * rotation and camRotationY for the child cam. Pressing N steps through LookAtList. The first
 * press sets saved, after which cam's world rotation follows the target and this object is no
 * longer eased. Other components set camRotationX, pause easing with StartJumping and resume it
 * with RealignCamera(Quaternion).
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollCamera : MonoBehaviour
{
    Quaternion camRotationX;
    Quaternion camRotationY;
    public GameObject cam;
    float testAngle;
    Vector3 testVector;
    Quaternion testRotation;
    public GameObject neck;
    bool lateral = true;
    public GameObject headGyro;
    public GameObject head;
    Quaternion saveRotation;
    Quaternion globalCamRotation;
    bool jumping = false;
    public bool camSwitch = false;
    Quaternion camXsave;
    Quaternion camYsave;
    public List<GameObject> LookAtList;
    bool saved = false;
    int iterator = 0;
    Vector3 cube3Position;
    GameObject dummyObject;
    public GameObject cube3;
    GameObject lookAtObject;
    // Start is called before the first frame update
    void Start()
    {
        iterator = 0;
        camRotationX = transform.localRotation;
        camRotationY = cam.transform.localRotation;
        lateral = true;
        saved = false;
        // LookAtList needs at least six entries or this index throws. iterator starts at -1, so
        // the first N press selects entry 0.
        cube3Position = LookAtList[5].transform.position;
        iterator = -1;

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.N)) {
            // iterator stops at the last index, so later presses are ignored. saved is set on the
            // first press and nothing in this class clears it.
            if (iterator < LookAtList.Count - 1)
            {
                iterator++;
                lookAtObject = LookAtList[iterator];
                camRotationY = Quaternion.LookRotation((lookAtObject.transform.position - transform.position).normalized);
                if (!saved)
                {
                    camXsave = camRotationX;
                    camYsave = camRotationY;
                    saved = true;
                }
            }


            
        }
        // Mouse pitch applies only before any press or while entry 0 is selected. From entry 1 on,
        // the target is recomputed every frame to keep facing the selected object.
        if (iterator == 0 || iterator == -1)
        {
            camRotationY *= Quaternion.Euler(2.0f * (-Input.GetAxis("Mouse Y")), 0, 0);

        }
        else {
            camRotationY = Quaternion.LookRotation((lookAtObject.transform.position - transform.position).normalized);
        }

        if (saved)
        {
            // Slerp with t = 10 * deltaTime covers about a sixth of the remaining angle per frame
            // at 60 fps. Unity clamps t, so at deltaTime ≥ 0.1 the target is reached at once.
            cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, camRotationY, 10.0f * Time.deltaTime);
        }
        else if (!jumping && !camSwitch)
        {
            cam.transform.localRotation = Quaternion.Slerp(cam.transform.localRotation, camRotationY, 10.0f * Time.deltaTime);
            transform.localRotation = Quaternion.Slerp(transform.localRotation, camRotationX, 10.0f * Time.deltaTime);
        }
    }

    public void setCamRotationX(Quaternion input) {
        camRotationX = input;
    }

    public void StartJumping()
    {
        jumping = true;
    }
    public void RealignCamera(Quaternion targetRotation)
    {
        testRotation = Quaternion.Euler(cam.transform.localEulerAngles.x, 0, 0);
        camRotationY = testRotation;
        camRotationX = Quaternion.Euler(Vector3.zero);
        jumping = false;
    }

    Quaternion rotationDifference(Quaternion startRotation, Quaternion endRotation) {
        return Quaternion.Euler((endRotation.eulerAngles.x - startRotation.eulerAngles.x), (endRotation.eulerAngles.y - startRotation.eulerAngles.y), (endRotation.eulerAngles.z - startRotation.eulerAngles.z));
    }

    public void RealignCamera(float xOffset, float yOffset) {
        camRotationX = transform.localRotation;
        camRotationY = cam.transform.localRotation;
        // Folds cam's yaw into the body and leaves cam with pitch only. Body yaw 30 and cam yaw
        // 20, pitch 10 give a body target of yaw 50 and a cam target of pitch 10.
        camRotationX *= Quaternion.Euler(0, camRotationY.eulerAngles.y, 0);
        camRotationX = Quaternion.Euler(0, camRotationX.eulerAngles.y, 0);
        camRotationY = Quaternion.Euler(camRotationY.eulerAngles.x, 0, 0);


    }

    public void turnOffLeftRightRotation() {
        lateral = false;
    }
}
