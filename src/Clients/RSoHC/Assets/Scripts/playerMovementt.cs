using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Drives the player on the cube map and the solar-system map, with custom gravity, gravity jumps
/// and an edge-wrapping walk.
/// </summary>
public class playerMovementt : MonoBehaviour
{
    public enum CurrentMode
    {
        controller,
        ragdoll
    };
    public enum Map
    {
        cube,
        solar_system
    };

    private int rotateCheck;
    public GameObject cam; //Game object of the camera in the game
    public GameObject head; //Game object of the payer's head
    private Rigidbody rb; //RigidBody component of the player
    public bool debug; //Whether it's a developer build
    private GameObject player; //The player's object
    private Animator anim; //The player's animator
    public Vector3 gravity; //Gravity vector
    public GameObject floor; //The ramp piece of the player's rigidbody
    public Quaternion targetRotationX; //The rotatino of the x axis
    private Quaternion targetRotationY; //The rotation of the Y axis
    private Quaternion headRotation; //The rotation of the head of the object
    private Quaternion filler; //Placeholder quaternion
    private bool grounded; //Whether or not the player is touching the ground
    public float groundedDistance; 
    private Vector3 projectedPoint;
    public float rotationGroundedDistance;
    public GameObject jumpIcon;
    public GameObject jumpTargetPrefab;
    public bool jumping; //Whether or not the player is jumping
    private Material jumpMat; //Material variable of the jump target
    private Vector3 rotatePoint; //Place holder vector
    private int gravMode; //Integer value of which colliders are needed while in gravity mode
    private int traditionalMode; //Integer value of which colliders are needed while not in gravity mode (i.e., mario mode)
    public CurrentMode mode; //Which mode of the game we are in
    private RaycastHit per; //Placeholder raycast hit object
    private float currTime; //Current time of gravity switching
    private float headClamp; //How much the player can rotate their head
    public GameObject camGyro; //Camera gyro that is a child of the player
    public GameObject headGyro; //Head gyro that is a child of camGyro
    private Quaternion savedRotation;
    public bool paused; //Variable that allows for the pausing of player movement
    private Vector3 testVector2;
    private Vector3 testVector1;
    public Map currentMap;
    public GameObject currentPlanet;
    private RagdollSwitchTest ragdollScript;
    private GameObject gameController;
    public GameObject crosshairs;
    private Transform jumpTransform;
    private GameObject jumpTarget;
    public bool onPlanet;
    private Quaternion placeholderRotation, placeholderRotation2;
    public bool rotationalOther; //Variable that determines if the player is on a rotational map object (Applies root motion, as well as rotational physics)
    // Start is called before the first frame update
    void Start()
    {
        traditionalMode = 2; //Regular player character
        traditionalMode += 1; //Tactical character
        // 3 << 10 is 3072, which sets bits 10 and 11; after the inversion the mask holds every
        // layer except 10 and 11.
        traditionalMode = traditionalMode << 10; //Lower level cube
        traditionalMode = ~traditionalMode; //invert

        gravMode = 2048; //Upper Level Cube
        // 2048 is bit 11 alone, so the inverted mask holds every layer except 11. Jump compares
        // the camera mask to this value exactly, so any other mask takes the regular jump path.
        gravMode = ~gravMode; //invert
        gameController = GameObject.FindGameObjectWithTag("GameController");
        ragdollScript = GetComponent<RagdollSwitchTest>();
        // SwitchModes touches only colliders, transform and gravity, none of the fields assigned
        // below.
        SwitchModes(CurrentMode.controller); //Set the initial state of the game as the controller mode
        player = gameObject; 
        if (player == null)
        {
            player = GameObject.Find("AI"); //Find the AI
        }

        anim = player.GetComponent<Animator>();
        grounded = true;
        rb = GetComponent<Rigidbody>();
        targetRotationY = cam.transform.localRotation; //Save the current camera rotation
        headRotation = head.transform.rotation; //Save the current head rotation
        // Gravity is applied by hand through the gravity vector in Update, so Unity's gravity must
        // stay off.
        rb.useGravity = false; //We don't want the awful Unity gravity, so set it to false.
        
        jumpIcon = GetComponentInChildren<JumpTarget>().gameObject; //Find the jump target of the game object and set it to the variable
        jumpIcon.GetComponent<JumpTarget>().MakePoint();
        jumpMat = jumpIcon.GetComponent<Renderer>().material; //Save the material via the renderer component
        // In radians per second.
        rb.maxAngularVelocity = 10; //Set max angular velocity
        targetRotationX = transform.rotation; //set the target rotation

    }

    // Update is called once per frame
    void Update()
    {
        if (!paused) {
            if (mode == CurrentMode.controller) {
                switch (currentMap) {
                    case Map.cube: //Normal Cube Mode
                        if (jumping) {
                            // Caps the counter at 2 s, so the Slerp factor currTime / 2 below runs
                            // from 0 to 1 and then holds.
                            if (currTime + Time.deltaTime > 2) {
                                currTime = 2;
                            }
                            else {
                                currTime += Time.deltaTime; //Add to counter if there is time left on it.
                            }

                            savedRotation = cam.transform.rotation;
                            transform.rotation = Quaternion.Slerp(placeholderRotation, filler, currTime/2.0f); //Interpolate the rotation, shouldn't matter what the player is looking at when they jump.
                            cam.transform.rotation = savedRotation;
                            cam.transform.localRotation = Quaternion.Slerp(placeholderRotation2, Quaternion.Euler(Vector3.zero), currTime/2.0f); //Interpolate the cameras up angle, shouldn't matter what the player is looking at when they jump.
                        }
                        else { //If we're not jumping
                            targetRotationX *= Quaternion.Euler(0, 2.0f * Input.GetAxis("Mouse X"), 0); //Target rotation is based on mouse input (can be changed independently if necessary)
                            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotationX, Time.deltaTime * 10); //Set the rotation based on interpolation of the player's current rotation, and the target rotation.
                        }
                        // headClamp tracks the total pitch in degrees at 2° per mouse unit and is
                        // kept within ±80. A positive headClamp maps to a negative Euler x, so the
                        // signs are flipped on purpose.
                        if (headClamp + 2.0f * Input.GetAxis("Mouse Y") > 80.0f) { //Clamp to 80 degrees for both up and down
                            // Keeps the current yaw and roll of the target and pins only the
                            // pitch.
                            targetRotationY = Quaternion.Euler(-80, targetRotationY.eulerAngles.y, targetRotationY.eulerAngles.z);
                            headClamp = 80.0f;
                        }
                        else if (headClamp + 2.0f * Input.GetAxis("Mouse Y") < -80.0f) {
                            targetRotationY = Quaternion.Euler(80, targetRotationY.eulerAngles.y, targetRotationY.eulerAngles.z);
                            headClamp = -80.0f;
                        }
                        else {
                            targetRotationY *= Quaternion.Euler(2.0f * -Input.GetAxis("Mouse Y"), 0, 0); //Change rotation target of the head if we are within the clamping distance.
                            headClamp += 2.0f * Input.GetAxis("Mouse Y");
                        }

                        // Zeroed every frame so collisions cannot leave spin that fights the
                        // rotation set by this script.
                        rb.angularVelocity = Vector3.zero; //Set the angular velocity to zero

                        if (rotationalOther && jumping == false) //If we are on a rotational map object
                        {

                            // The look-ahead point moves 9 * 0.824 = 7.416 units per second along
                            // forward. At a 0.02 s frame that is about 0.148 units.
                            projectedPoint = transform.position + 9.0f * transform.forward * .824f * Time.deltaTime;
                            rotateCheck = 0; //Default value
                            rotatePoint = Vector3.zero; //Default value
                            // Clamps the projected point into the box from -16 to 16 on each axis,
                            // giving the nearest point on the box, and counts how many axes had to
                            // be clamped.
                            if (projectedPoint.x > 16)
                            {
                                rotateCheck++;
                                rotatePoint.x = 16;
                            }
                            else if (projectedPoint.x < -16)
                            {
                                rotateCheck++;
                                rotatePoint.x = -16;
                            }
                            else
                            {
                                rotatePoint.x = projectedPoint.x;
                            }

                            if (projectedPoint.y > 16)
                            {
                                rotateCheck++;
                                rotatePoint.y = 16;
                            }
                            else if (projectedPoint.y < -16)
                            {
                                rotateCheck++;
                                rotatePoint.y = -16;
                            }
                            else
                            {
                                rotatePoint.y = projectedPoint.y;
                            }

                            if (projectedPoint.z > 16)
                            {
                                rotateCheck++;
                                rotatePoint.z = 16;
                            }
                            else if (projectedPoint.z < -16)
                            {
                                rotateCheck++;
                                rotatePoint.z = -16;
                            }
                            else
                            {
                                rotatePoint.z = projectedPoint.z;
                            }

                            // A count of 2 means the projected point is past two faces at once,
                            // i.e. beyond an edge of the 32-unit box. Counts of 0, 1 or 3 take the
                            // raycast path instead.
                            if (rotateCheck == 2) //We are 2 normals along the edge of 2 walls and slightly into a corner
                            {
                                anim.applyRootMotion = false;
                                testVector2 = projectedPoint - rotatePoint;

                                if (transform.position.x > 16)
                                {

                                    rotatePoint.x = 16;
                                }
                                else if (transform.position.x < -16)
                                {

                                    rotatePoint.x = -16;
                                }
                                else
                                {
                                    rotatePoint.x = transform.position.x;
                                }

                                if (transform.position.y > 16)
                                {

                                    rotatePoint.y = 16;
                                }
                                else if (transform.position.y < -16)
                                {

                                    rotatePoint.y = -16;
                                }
                                else
                                {
                                    rotatePoint.y = transform.position.y;
                                }

                                if (transform.position.z > 16)
                                {

                                    rotatePoint.z = 16;
                                }
                                else if (transform.position.z < -16)
                                {

                                    rotatePoint.z = -16;
                                }
                                else
                                {
                                    rotatePoint.z = transform.position.z;
                                }
                                testVector1 = transform.position - rotatePoint;
                                
                                transform.rotation = Quaternion.FromToRotation(testVector1.normalized, testVector2.normalized) * transform.rotation; //Rotate characters axis along our normal
                                transform.position = projectedPoint; //Set position to the projection
                                gravity = -transform.up;
                            }
                            else //Normal on the corner of the map
                            {
                                anim.applyRootMotion = true;
                                // Casts toward the world origin, so this path treats the origin as
                                // the centre of the map.
                                Physics.Raycast(transform.position, -transform.position.normalized, out per, Mathf.Infinity); //Cast towards the center of the map to find the surface normal
                                transform.rotation = Quaternion.FromToRotation(transform.up, per.normal) * transform.rotation; //Rotate the character along that normal
                                gravity = -transform.up;
                            }

                        }
                        // grounded here still holds the previous frame's value, because IsGrounded
                        // is only sampled further down. Gravity is applied for one frame after
                        // leaving the ground is detected.
                        if (!grounded)
                        {
                            // ForceMode.Acceleration ignores mass, so every body falls at 9.8
                            // units/s² along gravity.
                            rb.AddForce(9.8f * (gravity), ForceMode.Acceleration); //Artificial Gravity. Increase the magnitude for stronger gravity, vice versa for weaker gravity

                        }

                        anim.SetFloat("MovementY", Input.GetAxis("Vertical")); //Animation based on whether or not you're walking

                        grounded = IsGrounded(); //Save grounded state

                        if (debug)
                        { //If it's a dev build, play with the controls
                            // Reads the bound key from the GameController's Control component
                            // every frame, so a GameController tag must exist in debug builds.
                            if (Input.GetKeyDown(gameController.GetComponent<Control>().keyBindings[1]) && grounded && !jumping)
                            { //Jump with the bound key when grounded and not already jumping
                                Jump();

                            }
                        }
                        else if (Input.GetKeyDown(KeyCode.Space) && grounded && !jumping)
                        { //If it's a release build, jump on the space bar
                            Jump();

                        }

                        // Beyond 56 units on any axis the player no longer follows the cube faces,
                        // and IsGrounded switches to groundedDistance.
                        if (Mathf.Abs(transform.position.x) > 56 || Mathf.Abs(transform.position.y) > 56 || Mathf.Abs(transform.position.z) > 56) { //If we are far enough away from the center that the colliders no longer vibe...
                            rotationalOther = false;
                        }
                        else { //Or if we are close enough to the center, make it true again...
                            rotationalOther = true;
                        }

                        break;
                    case Map.solar_system: //Solar-System Mode
                        if (!jumping) { //If we are not jumping
                            anim.applyRootMotion = false;
                            anim.SetFloat("MovementY", Input.GetAxis("Vertical"));
                            // The angle is 360 * input * dt / r degrees, so the arc walked is 2π *
                            // input units per second whatever the planet radius. At full input
                            // that is about 6.28 units/s.
                            transform.RotateAround(currentPlanet.transform.position, transform.right, 360.0f * Input.GetAxis("Vertical") * Time.deltaTime / (transform.position - currentPlanet.transform.position).magnitude);
                            // Yaws in place at 2° per mouse unit.
                            transform.RotateAround(transform.position, transform.up, 2.0f * Input.GetAxis("Mouse X"));
                            if (Input.GetKeyDown(KeyCode.Space)) {
                                Jump();
                            }

                            // Unit vector from the player toward the planet centre.
                            gravity = (currentPlanet.transform.position - transform.position).normalized;

                            if (onPlanet) {
                                rb.AddForce(9.8f * gravity,ForceMode.Acceleration); //Artificial Gravity
                            }
                            
                        }
                        else { //If we are jumping
                            // Within 2 units of the target the jump ends. Until then the speed is
                            // kept but redirected at the target each frame.
                            if ((jumpTarget.transform.position - transform.position).magnitude > 2) {
                                transform.rotation = Quaternion.Slerp(transform.rotation, jumpTarget.transform.rotation, Time.deltaTime); //Lerp towards the target rotation

                                rb.velocity = (jumpTarget.transform.position - transform.position).normalized * rb.velocity.magnitude; //The player will always be moving in the direction of the target until they reach it
                            }
                            else
                            {
                                jumping = false;
                                // The planet becomes the parent of whatever object the jump target
                                // was attached to in GravJump. The target is moved back under the
                                // player and enabled again.
                                currentPlanet = jumpTarget.transform.parent.gameObject;
                                jumpTarget.GetComponent<JumpTarget>().enabled = true;
                                jumpTarget.transform.parent = transform;
                                transform.parent = currentPlanet.transform;
                                rb.velocity = Vector3.zero;
                                onPlanet = true;
                                print(Vector3.Angle(transform.up, (transform.position - currentPlanet.transform.position).normalized));
                                print(Vector3.Angle(transform.forward, (transform.position - currentPlanet.transform.position).normalized));
                                print(Vector3.Angle(transform.right, (transform.position - currentPlanet.transform.position).normalized));

                                // If forward sits 60° from the planet's radial direction, this
                                // turns 30° about right so forward becomes tangent. The next line
                                // does the same for right, which leaves up along the radial.
                                transform.RotateAround(transform.position, transform.right, 90f - Vector3.Angle(transform.forward, (transform.position - currentPlanet.transform.position).normalized));
                                transform.RotateAround(transform.position, transform.forward, Vector3.Angle(transform.right, (transform.position - currentPlanet.transform.position).normalized) - 90f);

                                print(Vector3.Angle(transform.up, (transform.position - currentPlanet.transform.position).normalized));
                                print(Vector3.Angle(transform.forward, (transform.position - currentPlanet.transform.position).normalized));
                                print(Vector3.Angle(transform.right, (transform.position - currentPlanet.transform.position).normalized));


                                camGyro.GetComponent<CameraRotation>().RealignCamera(transform.rotation);
                            }
                        }
                        break;
                }
            }
        }
        

    }
    private void LateUpdate()
    {
    }
    public void FlickerColliders(bool input) { //Allows for the flickering of colliders as a way of checking if they're walls (in the jumping script)
        // GetComponentsInChildren also returns components on this object, so the root BoxCollider
        // is set here too. The line after the loops has to run last so the root box ends up
        // opposite to the child colliders.
        foreach (CapsuleCollider col in GetComponentsInChildren<CapsuleCollider>())
        { //Set all capsule colliders
            col.enabled = input;
        }
        foreach (BoxCollider boxCol in GetComponentsInChildren<BoxCollider>())
        { //Set all box colliders
            boxCol.enabled = input;
        }
        GetComponent<BoxCollider>().enabled = !input;


    }
    /// <summary>
    /// Controller mode keeps only the root box collider on. Ragdoll mode turns on the capsules,
    /// turns off every box, and resets the turn target and gravity from the current pose.
    /// </summary>
    public void SwitchModes(CurrentMode input) {
        mode = input;
        if (mode == CurrentMode.controller)
        {
            foreach (CapsuleCollider col in GetComponentsInChildren<CapsuleCollider>())
            { //Turn off all colliders
                col.enabled = false;
            }
            foreach (BoxCollider boxCol in GetComponentsInChildren<BoxCollider>())
            { //Turn off all colliders
                boxCol.enabled = false;
            }
            // This must follow the loop above, which also turned off the root BoxCollider. In
            // controller mode the root box is the only collider left on.
            GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            foreach (CapsuleCollider col in GetComponentsInChildren<CapsuleCollider>())
            { //Turn on all capsule colliders
                col.enabled = true;
            }
            foreach (BoxCollider boxCol in GetComponentsInChildren<BoxCollider>())
            { //Turn off all box colliders
                boxCol.enabled = false;
            }
            targetRotationX = transform.rotation; //Reset rotation
            gravity = -transform.up; //Reset gravity
            GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Ray length depends on rotationalOther. Nothing is hit beyond the chosen distance, and any
    /// collider in reach counts as ground.
    /// </summary>
    public bool IsGrounded()
    { //Check if you are touching the ground
        if (rotationalOther) {
            return Physics.Raycast(transform.position, -transform.up, rotationGroundedDistance);
        }

        return Physics.Raycast(transform.position, -transform.up, groundedDistance);
    }
       
    void OnCollisionEnter(Collision collision)
    {
        switch (currentMap) {
            case Map.cube:
                // Only wall objects other than the current floor end a jump. Any other contact
                // leaves jumping set.
                if (jumping && collision.gameObject.GetComponents<Wall>().Length > 0 && collision.gameObject != floor && jumping == true)
                { //If we are jumping, the object is a wall and it isn't the floor we're already on.

                    if (collision.gameObject.tag == "Cube")
                    {//For detecting if we're on a rotating object
                        rotationalOther = true;
                    }
                    else
                    {
                       rotationalOther = false;
                    }
                    rb.velocity = new Vector3(0, 0, 0); //Sets velocity to 0
                    jumping = false; //No longer jumping
                    anim.SetBool("jumping", false); //No longer jumping
                    rb.angularVelocity = Vector3.zero;
                    // Starts one unit above the body so the ray begins outside the surface just
                    // landed on.
                    Physics.Raycast(transform.position + transform.up, -transform.up, out per);
                    print(per.normal);
                    print(transform.up);
                    print(transform.rotation.eulerAngles);
                    print(Vector3.Angle(transform.up, per.normal));
                    transform.rotation = filler; //Now facing cube
                    print(transform.up);
                    print(transform.rotation.eulerAngles);
                    // Gravity follows the new up, so the next fall is toward the face that was
                    // hit.
                    gravity = -transform.up; //Gravity is now the negative upward position of the player
                    floor = collision.gameObject;

                    anim.applyRootMotion = true;
                    headRotation = head.transform.localRotation;
                    camGyro.GetComponent<CameraRotation>().RealignCamera(transform.rotation);
                    targetRotationX = transform.rotation;
                    // The check avoids calling into a JumpFinding that is not attached.
                    if (GetComponents<JumpFinding>().Length > 0)
                    {
                        GetComponent<JumpFinding>().TurnOffJumping();
                    }



                }
                break;
        }

    }
    void Jump() {//Jumping
        // Exact mask equality is required. After GravJump sets the mask to traditionalMode, this
        // takes the regular jump branch.
        if (Camera.main.cullingMask == gravMode && jumpMat.color != Color.red)
        { //If in gravity mode and the jump spot isn't too far away
            anim.SetBool("jumping", true);


        }
        else
        { //Otherwise do a regular jump
            anim.SetBool("regularJump", true);
        }
    }
    public void GravJump(){
        switch (currentMap) {
            case Map.cube:
                jumpTarget = GetComponentInChildren<JumpTarget>().gameObject;
                // Update slerps toward this rotation during a cube jump, and landing snaps to it.
                filler = jumpTarget.transform.rotation; //Store the rotation of the jump target
                if (crosshairs != null)
                { //Crosshairs for developers
                    crosshairs.SetActive(true);
                }

                // The same mask is passed to the raycast below as its layer mask, so hits on
                // layers 10 and 11 are skipped.
                Camera.main.cullingMask = traditionalMode; //Switch to non-gravity mode

                Physics.Raycast(cam.transform.position, cam.transform.forward, out per, Mathf.Infinity, traditionalMode); //Find where the jump target is going to be, ignore the spawned in jumping colliders

                // Start rotations for the two Slerps in Update, which blend from these toward the
                // target over two seconds.
                placeholderRotation = transform.rotation;
                placeholderRotation2 = cam.transform.localRotation;
                anim.applyRootMotion = false; 
                jumping = true;
                gravity = Vector3.zero;
                rb.velocity = new Vector3(0, 0, 0);
                // Restarts the two-second blend that Update uses while jumping.
                currTime = 0; //This is part of the code in update to make sure that the player properly rotates as they are jumping.
                camGyro.GetComponent<CameraRotation>().StartJumping(); //Allows for camera gyro to tag along while rotating
                 // Impulse equals the distance to the jump icon divided by 2.5, applied along the
                 // camera's forward. At 10 units that is 4. Being an impulse, the resulting speed
                 // change also divides by the body's mass.
                 rb.AddForce((jumpIcon.transform.position - transform.position).magnitude * cam.transform.forward / 2.5f, ForceMode.Impulse); //Add a force based on a magnitude of the player's position and the jump target divided by 2.5.
                
                break;
            case Map.solar_system:
                if (crosshairs != null) {
                    crosshairs.SetActive(true);
                }
                Camera.main.cullingMask = traditionalMode;
                Physics.Raycast(cam.transform.position, cam.transform.forward, out per, Mathf.Infinity, traditionalMode); //get whatever they were looking at
                jumpTarget = GetComponentInChildren<JumpTarget>().gameObject; //Find jump target

                // The target is re-enabled and re-parented to the player when the jump ends in
                // Update.
                jumpTarget.GetComponent<JumpTarget>().enabled = false; //Turn off the jump target, this is so the space station doesn't "rotate" out from under the player when they fly towards it
                jumpTarget.transform.parent = per.transform.parent; //Set the jump target as the child of whatever they are looking at, this allows it to rotate with the planet
                // The same tangent alignment used on landing, measured against the position of the
                // new parent rather than the planet.
                jumpTarget.transform.RotateAround(jumpTarget.transform.position, jumpTarget.transform.right, 90f - Vector3.Angle(jumpTarget.transform.forward, (jumpTarget.transform.position - jumpTarget.transform.parent.position).normalized));
                jumpTarget.transform.RotateAround(jumpTarget.transform.position, jumpTarget.transform.forward, Vector3.Angle(jumpTarget.transform.right, (jumpTarget.transform.position - jumpTarget.transform.parent.position).normalized) - 90f);

                anim.applyRootMotion = false;
                jumping = true;
                gravity = Vector3.zero;
                rb.velocity = new Vector3(0, 0, 0);
                currTime = 0; //This is part of the code in update to make sure that the player properly rotates as they are jumping.
                camGyro.GetComponent<CameraRotation>().StartJumping(); //Allows for camera gyro to tag along while rotating
                // Impulse points away from the planet centre and scales with distance. At 4 units
                // from the centre the impulse is 10.
                rb.AddForce((transform.position - currentPlanet.transform.position) * 2.5f, ForceMode.Impulse);
                onPlanet = false;
                break;
        }
    }
    void RegularJump() { //Applies regular jumping force to make it seem like we're jumping in a non-gravity mode situation.
        // With gravity equal to -up this is an impulse of 9.8 along up, scaled by gravity's
        // length.
        rb.AddForce(-9.8f*gravity,ForceMode.Impulse); 
        anim.SetBool("regularJump",false);
    }

    public void Pause(bool input) {

    }
}
