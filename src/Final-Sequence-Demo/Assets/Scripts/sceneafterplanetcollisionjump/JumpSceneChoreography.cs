/*
 * Steps through a scripted cutscene one stage per Right Arrow press, moving a player camera, a
 * viewer camera on this object and an animated robot. Start enters at stage 6, so the stages run
 * in the order 6, 7, 1, 2, 3, 4, 5, 8, 9. Stages 1, 4, 7 and 9 ease their camera for about one
 * second of timer, and stages 1, 4 and 7 then wait for the next press.
 */
using UnityEngine;

public class JumpSceneChoreography : MonoBehaviour {

	public GameObject playerCamera;

	public Vector3 cameraTargetRotation;

	public Vector3 viewerCameraTargetRotation;
	public Vector3 viewerCameraTargetOffset; 
	public Vector3 viewerCameraTargetPositionFinal;
	public Vector3 viewerCameraTargetRotationFinal;

	public GameObject finalPose;

	public GameObject robot;

	int stage;
	float timer;
	// Use this for initialization
	void Start () 
	{
		// Begins the sequence at the viewer camera stage, with timer still at its default of 0.
		stage = 6;
	}

	// Update is called once per frame
	void Update () 
	{
		switch (stage) 
		{
			case 0: //Flies by planet
			if (Input.GetKeyDown (KeyCode.RightArrow))
			{
				stage ++;
				timer = 0f;
			}
			break;

			case 1: //Quick rotation to look at incoming planet
			if (timer <= 1f) {
				// Slerping from the current rotation by deltaTime*5 each frame eases toward the
				// target rather than reaching it at a fixed time.
				playerCamera.transform.rotation	
				= Quaternion.Slerp (playerCamera.transform.rotation, Quaternion.Euler (cameraTargetRotation), Time.deltaTime * 5); 
				playerCamera.GetComponent<TestAICameraSmooth> ().RealignCamera (playerCamera.transform.localRotation);

				timer += Time.deltaTime;
			}

			else if (Input.GetKeyDown (KeyCode.RightArrow)) {
				// Toggles the camera mode on entering stage 2, and the press in stage 2 toggles it
				// back.
				playerCamera.GetComponent<TestAICameraSmooth> ().SwitchMode ();
				robot.GetComponent<Animator> ().SetBool ("jumping", true);
				stage ++;
			}

			break;

			case 2: //robot jump/stop camera mount
				if(Input.GetKeyDown (KeyCode.RightArrow))
				{
				playerCamera.GetComponent<TestAICameraSmooth>().SwitchMode ();
					robot.GetComponent<Animator> ().SetFloat ("MovementY", 1f);
					stage++;
			}
			break;

			case 3: //Rotate
			// Turns the robot about its own up axis at 45 degrees per second until the press.
			robot.transform.RotateAround (robot.transform.position, robot.transform.up, 45f * Time.deltaTime);
				if(Input.GetKeyDown (KeyCode.RightArrow))
				{
					robot.GetComponent<Animator> ().SetFloat ("MovementY", 0f);
					// Faces the robot toward the point on the z axis at its own depth before the
					// camera turns again.
					robot.transform.LookAt (new Vector3 (0f, 0f, robot.transform.position.z), robot.transform.up);
					stage++;
					timer = 0f;
				}
			break;

			case 4: //Rotate camera again 
			if (timer <= 1f) {
				// Turns the camera toward the world origin.
				playerCamera.transform.rotation	
				= Quaternion.Slerp (playerCamera.transform.rotation, Quaternion.LookRotation (-playerCamera.transform.position), Time.deltaTime * 5); 
				playerCamera.GetComponent<TestAICameraSmooth> ().RealignCamera (playerCamera.transform.localRotation);

				timer += Time.deltaTime;
			}

			else if (Input.GetKeyDown (KeyCode.RightArrow)) {
				robot.GetComponent<Animator> ().SetBool ("jumping", true);
				stage ++;
			}
			break;

			case 5: //fall down, slowly step to edge
			if (Input.GetKeyDown (KeyCode.RightArrow)) {
				playerCamera.GetComponent<TestAICameraSmooth> ().RealignCamera (Quaternion.Euler (0f, 0f, 0f));
				robot.GetComponent<Animator> ().SetFloat ("MovementY", 1f);
				// Goes straight to stage 8, past stages 6 and 7.
				stage = 8;
			}
			break; 

			case 6:
				if(Input.GetKeyDown (KeyCode.RightArrow))
				{
					stage++;
					playerCamera.GetComponent<Camera> ().enabled = true;
				}
			break;

			case 7: //side angle shot
				if(timer <= 1f)
				{
					GetComponent<Follow> ().offset = Vector3.Lerp(GetComponent<Follow>().offset, viewerCameraTargetOffset, Time.deltaTime * 5);
					transform.rotation
					= Quaternion.Slerp (transform.rotation, Quaternion.Euler (viewerCameraTargetRotation), Time.deltaTime * 5); 
					timer += Time.deltaTime;
				}
				else if(Input.GetKeyDown (KeyCode.RightArrow))
				{
					// Moves on to stage 1 with a fresh timer.
					stage = 1;
					timer = 0f;
				}
			break;

			case 8:
			if (Input.GetKeyDown (KeyCode.RightArrow)) {
				timer = 0f;
				// Disables the player camera and the Follow on this object, leaving this object's
				// position to stage 9.
				playerCamera.GetComponent<Camera> ().enabled = false;
				GetComponent<Follow> ().enabled = false;

				finalPose.SetActive(true);
				stage ++;
			}
			break;

			case 9: //static view of robot and planet
			if(timer <= 1f)
			{
				// Eases this camera to its final position and rotation, after which stage 9 stays
				// put and reads no key.
				transform.position = Vector3.Lerp(transform.position, viewerCameraTargetPositionFinal, Time.deltaTime * 5);
				transform.rotation
				= Quaternion.Slerp (transform.rotation, Quaternion.Euler (viewerCameraTargetRotationFinal), Time.deltaTime * 5); 
				timer += Time.deltaTime;
			}
			break;
		}
	}
}
