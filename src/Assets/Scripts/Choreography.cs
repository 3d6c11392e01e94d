/*
 * Steps a scripted sequence forward one stage per Right Arrow press, moving this transform between
 * stored camera poses and switching poses, joints and Gravity components on other scene objects.
 * Stage and timer are the only state carried across frames: timed stages ease toward a target for
 * about one second, during which presses are ignored, then wait for the next press. Presses move
 * through stages 0, 1, 8, 2, 3, 4, 5, 6, 7, 12, 9, 10, 11, 12 and then back to 9. Start places the
 * transform at its starting pose before any stage runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Choreography : MonoBehaviour {
	/// <summary>
	/// Current step of the sequence. Cases 0 to 12 are handled, and it changes only inside the
	/// switch in Update.
	/// </summary>
	private int stage;
	/// <summary>
	/// Seconds spent in the current timed stage. It starts at the float default of 0, so stage 1
	/// gets its full second without an explicit reset.
	/// </summary>
	private float timer;
	public Vector3 startingPosition;
	public Vector3 startingRotation;
	public Vector3 targetPosition;
	public Vector3 targetRotation;
	public Vector3 targetRotation2;
	/// <summary>
	/// Indexed only at 0 and 1, by stages 3 and 6, so it needs at least two entries.
	/// targetRotations is read the same way, and robotTargetRotations only at index 0.
	/// </summary>
	public List<Vector3> targetPositions;
	public List<Vector3> targetRotations;
	public List<Vector3> robotTargetRotations;
	public GameObject arm;
	public GameObject head;
	public GameObject animBody;
	public Vector3 targetArmRotation;
	public Vector3 targetHeadRotation;
	public Vector3 bodyRotation;
	public GameObject pose0;
	public GameObject pose1;
	public GameObject testSubject;
	public GameObject cube;
	public GameObject rivet;
	public GameObject targetRivet;
	public GameObject rivet2;
	public GameObject targetRivet2;
	public GameObject body;
	public GameObject bodyParent;

	// Use this for initialization
	void Start () {
		stage = 0;
		transform.position = startingPosition;
		transform.rotation = Quaternion.Euler (startingRotation);
	}
	
	// Update is called once per frame
	void Update () {
		switch (stage) {
		case 0:
			if(Input.GetKeyDown(KeyCode.RightArrow)){
				stage++;
			}
			break;
		case 1:
			if(timer <= 1f){
				// Lerping by Time.deltaTime*5 closes a fixed share of the remaining gap each
				// frame. At 60 fps that share is about 8%, so after one second about 0.5% of the
				// gap is left, and the pose is not snapped the rest of the way.
				transform.position = Vector3.Lerp(transform.position,targetPosition,Time.deltaTime*5);
				timer += Time.deltaTime;
				transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler (targetRotation),Time.deltaTime*5);
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				pose0.SetActive(false);
				pose1.SetActive(true);
				// The joint is added and the rivet enabled before connectedBody is set, which pins
				// cube to the rivet's Rigidbody.
				cube.AddComponent<FixedJoint>();
				rivet.SetActive(true);
				cube.GetComponent<FixedJoint>().connectedBody = rivet.GetComponent<Rigidbody>();
				// Goes to stage 8, which releases the test subject's constraints and then hands on
				// to stage 2.
				stage = 8;
			}
			break;
		case 2:
			if(Input.GetKeyDown(KeyCode.RightArrow)){
				stage ++;
				timer = 0f;
			}
			break;
		case 3:
			if(timer <= 1f){
				transform.position = Vector3.Lerp(transform.position,targetPositions[0],Time.deltaTime*5);
				timer += Time.deltaTime;
				transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler (targetRotations[0]),Time.deltaTime*5);
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				stage ++;
				timer = 0f;
			}
			break;
		case 4:
			if(timer <= 1f){
				transform.position = Vector3.Lerp(transform.position,targetPosition,Time.deltaTime*5);
				timer += Time.deltaTime;
				transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler (targetRotation),Time.deltaTime*5);
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				stage++;
				timer = 0f;
			}
			break;
		case 5:
			if(timer <= 1f){
				pose1.transform.rotation = Quaternion.Slerp(pose1.transform.rotation,Quaternion.Euler (robotTargetRotations[0]),Time.deltaTime*5);
				timer += Time.deltaTime;
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				timer = 0f;
				stage++;
			}
			break;
		case 6:
			if(timer <= 1f){
				transform.position = Vector3.Lerp(transform.position,targetPositions[1],Time.deltaTime*5);
				timer += Time.deltaTime;
				transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler (targetRotations[1]),Time.deltaTime*5);
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				stage++;
				timer = 0f;
			}
			break;
		case 7:
			if(timer <= 1f){
				transform.position = Vector3.Lerp(transform.position,targetPosition,Time.deltaTime*5);
				timer += Time.deltaTime;
				transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler (targetRotation),Time.deltaTime*5);
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				targetRivet.SetActive(true);
				// Turns on the Gravity components of both rivets and marks the first rivet mobile.
				// Stage 12 then waits for a press before the second camera move.
				rivet.GetComponent<Gravity>().on = true;
				rivet.GetComponent<Gravity>().mobile = true;
				targetRivet.GetComponent<Gravity>().on = true;
				stage = 12;
				timer = 0f;
			}
			break;
		case 8:
			if(Input.GetKeyDown(KeyCode.RightArrow)){
				testSubject.GetComponent<RigidbodyFreezeControl>().SetRigidbodyConstraints(false);
				stage = 2;
			}
			break;
		case 9:
			if(timer <= 1f){
				transform.position = Vector3.Lerp(transform.position,targetPosition,Time.deltaTime*5);
				transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler (targetRotation2),Time.deltaTime*5);
				timer += Time.deltaTime;
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				stage = 10;
			}
			break;
		case 10:
			if(Input.GetKeyDown(KeyCode.RightArrow)){
				rivet2.SetActive(true);
				body.AddComponent<FixedJoint>();
				body.GetComponent<FixedJoint>().connectedBody = rivet2.GetComponent<Rigidbody>();
				stage++;
				timer = 0f;
			}
			break;
		case 11:
			if(timer <= 1f){
				arm.transform.localRotation = Quaternion.Slerp(arm.transform.localRotation,Quaternion.Euler (targetArmRotation),Time.deltaTime*5);
				head.transform.localRotation = Quaternion.Slerp(head.transform.localRotation,Quaternion.Euler (targetHeadRotation),Time.deltaTime*5);
				animBody.transform.localRotation = Quaternion.Slerp(animBody.transform.localRotation,Quaternion.Euler (bodyRotation),Time.deltaTime*5);
				timer += Time.deltaTime;
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				targetRivet2.SetActive(true);
				// Hands bodyParent over to its RagdollSwitch and frees the second rivet's Gravity
				// component once the second target is shown.
				bodyParent.GetComponent<RagdollSwitch>().TurnOnRagdoll(false);
				rivet2.GetComponent<Gravity>().mobile = true;
				rivet2.GetComponent<Gravity>().on = true;
				stage++;
			}
			break;
		case 12:
			if(Input.GetKeyDown(KeyCode.RightArrow)){
				// Reached after both stage 7 and stage 11, so a press after stage 11 starts the 9
				// to 12 loop again.
				stage = 9;
			}
			break;
		}

		// Runs after the switch, so it prints the stage the press has just moved to. If the press
		// came during an easing second, it prints the unchanged stage.
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			print(stage);
		}

	}
}
