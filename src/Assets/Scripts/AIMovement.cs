using UnityEngine;

/// <summary>
/// Moves an AI cube-walker over the faces of the box that spans -16 to 16 on each axis around the
/// origin. This script sets its orientation and applies its gravity itself.
/// </summary>
public class AIMovement : MonoBehaviour {
	// This was previously used in the movement code, but was changed to be independant of cube space in an attempt to 
	// stabilize the game more
	public bool rotationalOther;
	private int rotateCheck;

	// The various essential components we wish to control and initialize at start
	public GameObject cam;
	public GameObject head;
	private Rigidbody rb;
	private GameObject player;
	private Animator anim;
	// gravity is a global parameter which controls the cube's posture and gravity within the space
	public Vector3 gravity;
	public GameObject floor;
	// These are the target rotations for the rotations that we use when we wish for the cube to interpolate back to centerline postures.
	public Quaternion targetRotationX;
	private Quaternion targetRotationY;
	private Quaternion headRotation;
	private Quaternion filler;
	private bool grounded;
	
	// Determined by raycast, a simple but effective means to determine that the cube is no longer in contact with a wall surface
	public float groundedDistance;
	// These parameters are used to control the new type of movement control where the player eys to keep the cube at a particular point
	private Vector3 projectedPoint;
	public float rotationGroundedDistance;
	public GameObject jumpIcon;
	public bool jumping;
	private Material jumpMat;
	// This is just used as a parameter where we store a point in space in which the cube with it's current posture would direct itself towards.
	private Vector3 rotatePoint;
	private int notJump;
	private RaycastHit per;
	private float currTime;
	private float headClamp;
	public GameObject camGyro;
	public GameObject headGyro;
	private Quaternion savedRotation;
	private Vector3 testVector2;
	private Vector3 testVector1;
	public enum CurrentMode {
		controller,
		ragdoll
	}
	public GameObject jumpTargetPrefab;
	public CurrentMode mode;
	private bool paused;

	// in order to switch between ragdoll and kinematic mode, we need to know which scripts to turn on and off.
	private RagdollSwitch_AI ragdollScript;
	// Use this for initialization
	void Start () {
		// Mode is set first so that only the root BoxCollider is enabled before the rest of the
		// setup runs.
		ragdollScript = GetComponent<RagdollSwitch_AI> ();
		SwitchModes (CurrentMode.controller);

		// These are just inefficient ways of getting a reference to parts of the player character creature
		player = gameObject;
		if (player == null) {
			player = GameObject.Find ("AI");
		}
		anim = player.GetComponent<Animator> ();
		// 256 is 1 << 8, so inverting it gives a layer mask that hits every layer except layer 8.
		notJump = 256;
		notJump = ~notJump;
		grounded = true;
		rb = GetComponent<Rigidbody> ();
		targetRotationX = camGyro.transform.rotation;
		targetRotationY = cam.transform.localRotation;
		headRotation = head.transform.rotation;
		// Built-in gravity is off because Update applies `gravity` as a force. Zeroing `gravity`
		// is enough to make the body float.
		rb.useGravity = false;
		jumpIcon = GetComponentInChildren<JumpTarget> ().gameObject;
		jumpMat = jumpIcon.GetComponent<Renderer> ().material;
		rb.maxAngularVelocity = 10.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (!paused) {
			if (mode == CurrentMode.controller) {
				// if we are currently performing the jump, we need to perform a 2 second slerp to ensure the player can see what is going on
				if (jumping) {
					// currTime is clamped at 2 so the Slerp factor currTime / 2 never passes 1.
					// After 1 s the factor is 0.5. Slerp starts from the current rotation each
					// frame, so it closes in faster than linearly.
					if (currTime + Time.deltaTime > 2f) {
						currTime = 2f;
					} else {
						currTime += Time.deltaTime;
					}
					// The camera's world rotation is saved and restored so that turning the body
					// does not turn the view.
					savedRotation = cam.transform.rotation;
					transform.rotation = Quaternion.Slerp (transform.rotation, filler, currTime / 2f);
					cam.transform.rotation = savedRotation;
				}
				// Angular velocity is cleared every frame, so collisions never spin the body. Only
				// this script rotates it.
				rb.angularVelocity = Vector3.zero;
				if (rotationalOther && !jumping) {
					// this process that is performed allows us to take the player controller and determine where they wish the cube to face. 
					// They are able to achieve this by simply orienting the cube towards the target, or put rather, the cube is able to 
					// decide it's direction according to where it will be moving next. Two cases arrive when we consider edges, non-diagonal
					// edges, and corner cases. In the first case, our character is simply beingredirected to face the axis parallel to the
					// edge. For the second case, we include a slight debug which registers whether this pulling on one edge has triggered
					// a need for the cube to rotate with say, 16f on the Y and X axis. While the 2nd debug statement figures out what the
					// appropriate orientation is. In every other case, the cube simply allows itself to be pulled in whatever direction
					// it may be pulled. Slightly different from the previous project where it already knew it's orientation beforehand
					// Additionally, the way that I handled debug here is superior since the issue where the cube would no longer want
					// to fly off of corners has simply been nullified.
					projectedPoint = transform.position + 9f*transform.forward*0.824f*Time.deltaTime;
					// rotateCheck counts the axes on which the projected point lies outside ±16.
					// rotatePoint is that point clamped into the box.
					rotateCheck = 0;
					rotatePoint = Vector3.zero;
					if (projectedPoint.x > 16f) {
						rotateCheck++;
						rotatePoint.x = 16f;
					} else if (projectedPoint.x < -16) {
						rotateCheck++;
						rotatePoint.x = -16f;
					} else {
						rotatePoint.x = projectedPoint.x;
					}

					if (projectedPoint.y > 16f) {
						rotateCheck++;
						rotatePoint.y = 16f;
					} else if (projectedPoint.y < -16) {
						rotateCheck++;
						rotatePoint.y = -16f;
					} else {
						rotatePoint.y = projectedPoint.y;
					}

					if (projectedPoint.z > 16f) {
						rotateCheck++;
						rotatePoint.z = 16f;
					} else if (projectedPoint.z < -16) {
						rotateCheck++;
						rotatePoint.z = -16f;
					} else {
						rotatePoint.z = projectedPoint.z;
					}
					// Two axes outside means the next step passes over an edge. Zero, one or three
					// axes outside falls through to aligning with the surface below.
					if (rotateCheck == 2) {
						// Root motion is off so the animator cannot also move the body while
						// position is set directly.
						anim.applyRootMotion = false;
						// We dont want to allow rotation around the vectors since that would be very clunky to pull off with the sharp edges
						// so instead we reorient
						testVector2 = projectedPoint - rotatePoint;
						if (transform.position.x > 16f) {
							rotatePoint.x = 16f;
						} else if (transform.position.x < -16) {
							rotatePoint.x = -16f;
						} else {
							rotatePoint.x = transform.position.x;
						}
						
						if (transform.position.y > 16f) {
							rotatePoint.y = 16f;
						} else if (transform.position.y < -16) {
							rotatePoint.y = -16f;
						} else {
							rotatePoint.y = transform.position.y;
						}
						
						if (transform.position.z > 16f) {
							rotatePoint.z = 16f;
						} else if (transform.position.z < -16) {
							rotatePoint.z = -16f;
						} else {
							rotatePoint.z = transform.position.z;
						}

						// Both vectors run from the nearest box point to a position, one now and
						// one next frame. Rotating from one to the other swings the body around
						// the edge.
						testVector1 = transform.position - rotatePoint;
						transform.rotation = Quaternion.FromToRotation(testVector1.normalized, testVector2.normalized) * transform.rotation;
						transform.position = projectedPoint;
						// Gravity is always taken from the new up, so it points into the face the
						// body now stands on.
						gravity = -transform.up;
					} else {
						anim.applyRootMotion = true;
						// This raycast finds the surface beneath the character so it can align itself with it
						Physics.Raycast (transform.position, -transform.position.normalized, out per, Mathf.Infinity);
						transform.rotation = Quaternion.FromToRotation(transform.up, per.normal) * transform.rotation;
						gravity = -transform.up;
					}
				}
				// This uses the grounded value from the previous frame, because it is refreshed
				// only on the next line. The force is 49 along `gravity`.
				if (!grounded) {
					rb.AddForce (49 * gravity, ForceMode.Acceleration);
				}
				grounded = IsGrounded ();
				// If enough time has passed where the transform of the cube will no longer be within contact of a surface, 
				// refrains rotation is refrained so the cube can take on any rotation whatsoever
				if (Mathf.Abs (transform.position.x) > 56f || Mathf.Abs (transform.position.y) > 56f || Mathf.Abs (transform.position.z) > 56f) {
					rotationalOther = false;
				} else {
					rotationalOther = true;
				}
			}
		}
	}
	// This function is a nifty little trick use ultimately to avoid redundant garbage code
	public void FlickerColliders (bool input){
		var existingComponents = GetComponentsInChildren <CapsuleCollider> ( );
		foreach( var component in existingComponents ){
			component.enabled=input;
		}
		var BoxComponents = GetComponentsInChildren <BoxCollider>();
		foreach( var component in BoxComponents){
			component.enabled = input;
		}
		GetComponent<BoxCollider> ().enabled = !input;
	}
	// This function allows us to switch modes between ragdoll mode and controller mode. 
	public void SwitchModes (CurrentMode input){
		mode = input;
		var existingComponents = GetComponentsInChildren <CapsuleCollider> ( );
		if (mode == CurrentMode.controller) {
			// If the colliders are desired to be turned off, we disable them
			foreach (var component in existingComponents) {
				component.enabled = false;
			}
			var BoxComponents = GetComponentsInChildren<BoxCollider> ();
			foreach (var component in BoxComponents) {
				component.enabled = false;
			}
			GetComponent<BoxCollider> ().enabled = true;
		} else {
			foreach (var component in existingComponents) {
				component.enabled = true;
			}
			foreach (var component in GetComponentsInChildren<BoxCollider> ()) {
				component.enabled = true;
			}
			// In ragdoll, gravity freezes to the up direction at the moment of switching.
			gravity = -transform.up;
			GetComponent<BoxCollider> ().enabled = false;
		}
	}

	// Checks by raycast whether there is a surface beneath the character
	public bool IsGrounded (){
		// rotationalOther picks which distance counts as grounded.
		if (rotationalOther) {
			return Physics.Raycast (transform.position, -transform.up, rotationGroundedDistance);
		} else {
			return Physics.Raycast (transform.position, -transform.up, groundedDistance);
		}
	}

	// This event is used to determine when we want to stop jumping
	void OnCollisionEnter(Collision collision) {

		if (jumping) {
			// We want to ensure that the player cannot just jump off, we prerequisite that the jump can only be 
			// narrowed down to a direct target on a wall along with the target being selected with the rifle. Then once
			// the target has been hit, the appropriate steps are taken to re-establish control systems and cube orientation etc..
			if (collision.gameObject.GetComponents<Wall> ().Length > 0
				&& collision.gameObject != floor && jumping) {
				// Landing on a "Cube"-tagged wall turns edge wrapping back on.
				if (collision.gameObject.tag == "Cube") {
					rotationalOther = true;
				} else {
					rotationalOther = false;
				}
				rb.velocity = new Vector3 (0, 0, 0);
				jumping = false;
				anim.SetBool ("jumping", false);
				rb.angularVelocity = Vector3.zero;
				transform.localRotation = filler;
				// quite redundant to use a delayed raycast, just wanted to re-establish that we are checking for raycasts
				// with respect to the cube's up and down vectors in this case.
				Physics.Raycast (transform.position + transform.up, -transform.up, out per);
				// Vector3.Angle is unsigned, so this is always a positive turn about
				// transform.right.
				transform.RotateAround (transform.position, transform.right, Vector3.Angle (transform.up, per.normal));
				gravity = -transform.up;
				// The wall just hit becomes the floor, so it will not end the next jump.
				floor = collision.gameObject;
				anim.applyRootMotion = true;
				headRotation = head.transform.localRotation;
				targetRotationX *= filler;

				// JumpFinding is optional on this object.
				if (GetComponents<JumpFinding> ().Length > 0) {
					GetComponent<JumpFinding> ().TurnOffJumping ();
				}
			}
		}
	}
	// These essentially jst turn on either animations
	void Jump(){
		// -1025 is ~(1 << 10), meaning the main camera shows every layer except layer 10. The
		// grapple animation plays only then, and only when the jump icon is not red.
		if (Camera.main.cullingMask == -1025 && jumpMat.color != Color.red) {
			anim.SetBool ("jumping",true);
		} else {
			anim.SetBool ("regularJump",true);
		}
	}

	public void GravJump(){
		Physics.Raycast (cam.transform.position, cam.transform.forward, Mathf.Infinity, notJump);
		filler = Quaternion.LookRotation (jumpIcon.transform.forward, jumpIcon.transform.up);
		filler = new Quaternion (filler.x / 10, filler.y / 10, filler.z / 10, filler.w / 10);
		anim.applyRootMotion = false;
		jumping = true;
		// Gravity is zero during flight, so the body travels straight until OnCollisionEnter
		// restores it.
		gravity = Vector3.zero;
		rb.velocity = new Vector3 (0, 0, 0);
		currTime = 0f;
		// Since the jump is a speed based action, we must calculate how much the player desires to move, otherwise the player
		// would find themselves travelling alarmingly slowly if they merely decided to try to jump a very few amount of cubes away
		print (jumpIcon.transform.position);
		// The impulse grows with distance to the jump icon. A target 10 units away gives an
		// impulse of 4 along the camera's forward.
		rb.AddForce ((jumpIcon.transform.position - transform.position).magnitude * cam.transform.forward / 2.5f, ForceMode.Impulse);
	}

// Simple function which considers what type of jump should be performed if one were not using the Grappling Hook
	void RegularJump(){
		// While gravity is a unit vector, this is an impulse of 9.8 along the body's up.
		rb.AddForce (-9.8f * gravity, ForceMode.Impulse);
		anim.SetBool ("regularJump", false);
	}
}
