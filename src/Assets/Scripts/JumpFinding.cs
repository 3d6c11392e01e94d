/*
 * Drives an AI player that collects tokens. After StartAI(true), Update picks the nearest token
 * outside the trove, turns the camera to it and calls LaunchRivet once the camera's forward ray
 * hits it, then does the same toward goal. Each frame runs one branch, checked in order: no
 * target, cooldown, target phase or goal phase. Without a clear line of sight, the AI walks while
 * near the origin, or aims from a midpoint probe and jumps. targetObjects must be filled, for
 * example by InstantiateBlockList, before the AI starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class JumpFinding : MonoBehaviour {

	public bool debug = false;
	public Vector3 targetPoint;
	RaycastHit hitInfo;
	/// <summary>
	/// Probe placed between the AI and its destination to pick a jump aim point; it is kept across
	/// scene loads.
	/// </summary>
	GameObject dummyObject;
	bool start;
	public GameObject goal;
	public GameObject cam;
	public GameObject targetObject;
	/// <summary>
	/// False while heading for a token, true while heading for goal.
	/// </summary>
	bool targetRiveted;
	/// <summary>
	/// While set, the target phase skips all of its checks; only TurnOffJumping clears it.
	/// </summary>
	bool jumping;
	public List<GameObject> targetObjects;
	int iterator;
	float timer;
	Vector3 dummyPoint;
	/// <summary>
	/// Walking time inside the central box, and whether its single 90 degree turn has been made;
	/// both are reset only when a token is riveted.
	/// </summary>
	float cubeTimer;
	bool cubeTurn;
	/// <summary>
	/// Seconds since the last rivet; once it passes 10, a jump is forced.
	/// </summary>
	float jumpTimer;
	// Use this for initialization
	void Start () {
		iterator = 0;
		cam = GetComponentInChildren<Camera> ().gameObject;
		dummyObject = new GameObject ();
		dummyObject.name = "PointFind";
		DontDestroyOnLoad (dummyObject);
		targetRiveted = false;
		jumping = false;
		timer = 0;

	}
	
	// Update is called once per frame
	void Update () {
		if (start) {
			jumpTimer += Time.deltaTime;
			if (targetObject == null) {
				if (CheckViableTargets ()) {
					targetObject = FindTargetGameObject ();
				}
			}
			else if (timer > 0) {
				timer -= Time.deltaTime;
			}
			else if (!targetRiveted) {
				if (!jumping) {
					if (debug) {
						print ("looking for object");
					}
					Physics.Raycast (cam.transform.position, (targetObject.transform.position - cam.transform.position).normalized, out hitInfo, Mathf.Infinity);
					if (hitInfo.collider.gameObject == targetObject) {
						if (debug) {
							print ("object line of sight");
						}
						// The camera turns gradually, so the forward-ray check below passes only
						// once it actually faces the token.
						cam.GetComponent<TestAICameraSmooth> ().UpdateTargetRotation (Quaternion.LookRotation (targetObject.transform.position - cam.transform.position));
						Physics.Raycast (cam.transform.position, cam.transform.forward, out hitInfo, Mathf.Infinity);
						if (hitInfo.collider.gameObject == targetObject) {
							if (debug) {
								print ("object seen");
							}
							GetComponent<PlayerScript_AI> ().LaunchRivet ();
							// Starts a 1 second cooldown and switches to the goal phase.
							jumpTimer = 0;
							timer = 1.0f;
							targetRiveted = true;
							cubeTimer = 0;
							cubeTurn = false;
						}
					} else {
			
						// While within 20 units of the origin on every axis and not mid-jump, the
						// AI walks forward instead of jumping.
						if (Mathf.Abs (transform.position.x) < 20 && Mathf.Abs (transform.position.y) < 20 && Mathf.Abs (transform.position.z) < 20 && (!GetComponent<Animator> ().GetBool ("jumping"))) {
							cubeTimer += Time.deltaTime;
							if (debug) {
								print ("running around cube");
							}
							if (cubeTimer > 21 && !cubeTurn) {
								if (debug) {
									print ("cube turn");
								}
								cubeTurn = true;
								transform.RotateAround (transform.position, transform.up, 90);
							}
							GetComponent<Animator> ().SetFloat ("MovementY", 1);
						} else {
							GetComponent<Animator> ().SetFloat ("MovementY", 0);
							// The probe goes to the midpoint: AI at (0,20,0) and token at (20,0,0)
							// give (10,10,0), which lies within 16 on all axes, so it is pushed 32
							// units along the AI's up.
							dummyObject.transform.position = (targetObject.transform.position - transform.position) / 2 + transform.position;
							dummyObject.transform.up = transform.up;
							if ((Mathf.Abs (dummyObject.transform.position.x) < 16 && Mathf.Abs (dummyObject.transform.position.y) < 16 && Mathf.Abs (dummyObject.transform.position.z) < 16)) {
								dummyObject.transform.Translate (dummyObject.transform.up * 32f, Space.World);
							}
							// The surface hit straight up from the probe becomes dummyPoint, and
							// the camera starts turning toward it.
							Physics.Raycast (dummyObject.transform.position, dummyObject.transform.up, out hitInfo, Mathf.Infinity);
							cam.GetComponent<TestAICameraSmooth> ().UpdateTargetRotation (Quaternion.LookRotation (hitInfo.point - cam.transform.position));
							dummyPoint = hitInfo.point;
							Physics.Raycast (dummyObject.transform.position, cam.transform.forward, out hitInfo, Mathf.Infinity);
							if (debug) {
								print ("jump find: jumpTimer " + jumpTimer + " magnitude: " + (hitInfo.point - dummyPoint).magnitude);
							}
							// Jump once the probe's ray along the camera's forward lands within 3
							// units of dummyPoint, or after 10 seconds without a rivet.
							if ((hitInfo.point - dummyPoint).magnitude < 3.0f || jumpTimer>10) {
								if (debug) {
									print ("jumping");
								}
								jumping = true;
								GetComponent<Animator> ().SetBool ("jumping", true);
							}
						}
					}
				}
			} else { 
				if (debug) {
					print ("finding goal");
				}
				Physics.Raycast (cam.transform.position, goal.transform.position - cam.transform.position, out hitInfo);
				// Goal counts as seen when the ray hits within 10 units of its position.
				if ((hitInfo.point - goal.transform.position).magnitude <= 10) {
					if (debug) {
						print ("goal found");
					}
					cam.GetComponent<TestAICameraSmooth> ().UpdateTargetRotation (Quaternion.LookRotation (hitInfo.point - cam.transform.position));
					dummyPoint = hitInfo.point;
					Physics.Raycast (cam.transform.position, cam.transform.forward, out hitInfo);
					// The next target is chosen when firing; a null target sends Update back to
					// its first branch.
					if ((hitInfo.point - dummyPoint).magnitude < 1f) {
						if (CheckViableTargets ()) {
							targetObject = FindTargetGameObject ();
						} else {
							targetObject = null;
						}
						GetComponent<PlayerScript_AI> ().LaunchRivet ();
						jumpTimer = 0;
						timer = 1.0f;
						// cubeTimer and cubeTurn are not reset on this path.
						targetRiveted = false;
					}
				} else {
					if (Mathf.Abs (transform.position.x) < 20 && Mathf.Abs (transform.position.y) < 20 && Mathf.Abs (transform.position.z) < 20 && (!GetComponent<Animator> ().GetBool ("jumping"))) {
						if (debug) {
							print ("goal finding cube walking");
						}
						cubeTimer += Time.deltaTime;
						if (cubeTimer > 21 && !cubeTurn) {
							if (debug) {
								print ("cube turn");
							}
							cubeTurn = true;
							transform.RotateAround (transform.position, transform.up, 90);
						}
						GetComponent<Animator> ().SetFloat ("MovementY", 1);
					} else {
						if (debug) {
							print ("jump find");
						}
						GetComponent<Animator> ().SetFloat ("MovementY", 0);
						dummyObject.transform.position = (goal.transform.position - transform.position) / 2 + transform.position;
						dummyObject.transform.up = transform.up;
						if ((Mathf.Abs (dummyObject.transform.position.x) < 16 && Mathf.Abs (dummyObject.transform.position.y) < 16 && Mathf.Abs (dummyObject.transform.position.z) < 16)) {
							dummyObject.transform.Translate (dummyObject.transform.up * 32f, Space.World);
						}
						Physics.Raycast (dummyObject.transform.position, dummyObject.transform.up, out hitInfo, Mathf.Infinity);
						cam.GetComponent<TestAICameraSmooth> ().UpdateTargetRotation (Quaternion.LookRotation (hitInfo.point - cam.transform.position));
						dummyPoint = hitInfo.point;
						Physics.Raycast (dummyObject.transform.position, cam.transform.forward, out hitInfo, Mathf.Infinity);
						if (debug) {
							print ("jump find: jumpTimer " + jumpTimer + " magnitude: " + (hitInfo.point - dummyPoint).magnitude);
						}
						if ((hitInfo.point - dummyPoint).magnitude < 3.0f || jumpTimer > 10) {
							if (debug) {
								print ("jumping");
							}
							jumping = true;
							GetComponent<Animator> ().SetBool ("jumping", true);
						}

					}
				}
			}
		}
	}

	/// <summary>
	/// Clears only this flag; the Animator's jumping bool is left untouched.
	/// </summary>
	public void TurnOffJumping() {
		jumping = false;
	}

	/// <summary>
	/// Returns false for an empty list or when every token is in the trove.
	/// </summary>
	public bool CheckViableTargets() {
		foreach (GameObject block in targetObjects) {
			if (!block.GetComponent<TreasureTroveToken> ().inTrove) {
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// The first pass seeds closest with the first eligible token, and the second keeps only
	/// strictly closer eligible ones. With distances 8 (in trove), 6 and 3, index 1 seeds and index
	/// 2 wins. With no eligible token, closest stays -1 and element 0 is returned.
	/// </summary>
	public GameObject FindTargetGameObject() {
		int returnNumber = 0;
		int counter = 0;
		float closest = -1;

		for (int i = 0; i < targetObjects.Count; i++) {
			if (!targetObjects [i].GetComponent<TreasureTroveToken> ().inTrove) {
				returnNumber = i;
				closest = (targetObjects [i].transform.position - transform.position).magnitude;
				break;
			}

		}

		foreach (GameObject block in targetObjects) {
			if ((block.transform.position - transform.position).magnitude < closest) {
				if (!block.GetComponent<TreasureTroveToken> ().inTrove) {
					returnNumber = counter;
					closest = (block.transform.position - transform.position).magnitude;
				}
			}
			counter++;
		}
		return targetObjects[returnNumber];
	}

	public void StartAI(bool input){
		start = input;
	}

	/// <summary>
	/// Appends without clearing the list, so repeated calls add duplicates.
	/// </summary>
	public void InstantiateBlockList(){
		foreach (GameObject block in GameObject.FindGameObjectsWithTag("Block")) {
			targetObjects.Add (block);
		}
		targetObject = FindTargetGameObject ();

		
	}
}
