using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Right Arrow steps through stages 0 to 6 and then back to 0. Starting at 6 means the first press
/// turns the cylinders on and enters stage 0.
/// </summary>
public class TreasureTroveChoreography : MonoBehaviour {

    //List of all cubes that will spawn
    public List<GameObject> cubes;
    //List of starting cubes
    public List<GameObject> startingCubes;
    //Rivet used in one of the spin points
    public GameObject rivet;
    //Position for when the rivet reaches the target
    public GameObject targetRivet;
    //Pose 0 of spin points
    public GameObject pose0;
    //Pose 1 of spin points
    public GameObject pose1;
    //List of target positions
    public List<Vector3> targetRotations;
    //List of the cylinders on the diff. cages
    public List<GameObject> cylinders;
    public GameObject pose2;
    public GameObject pose3;
    //Second instance of pose 0 for the "chaos" version
    public GameObject pose0a;
    //Next cube to turn on
    private int cubeIterator;
    //Current stage of the demo
    private int stage;
    //Timer for the spinning stage
    private float timer;

	// Use this for initialization
	void Start () {
        //Set stage to debug stage
        stage = 6;
        //Make sure iterator is at 0
        cubeIterator = 0;
	}
	
	// Update is called once per frame
	void Update () {

        //Checks what stage you're on
        switch (stage)
        {
            //This stage just turns on the demo
            case 0:
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    stage++;
                    //Start turning on cubes
                    foreach(GameObject thing in startingCubes)
                    {
                        thing.SetActive(true);
                    }
                }
                break;

            //This is the spawn point (and second turned cube)
            case 1:
                // Each Space press turns on the next cube in list order until the list runs out.
                // It is placed at a local offset within ±0.1 on x and y and 1.5 forward.
                if (Input.GetKeyDown(KeyCode.Space) && cubeIterator < cubes.Count)
                {
                    //Turns on a new cube whenever the key is pressed
                    cubes[cubeIterator].SetActive(true);
                    //Set the position to a little bit up and a random spot nearby
                    cubes[cubeIterator].transform.localPosition = new Vector3((Random.value - .5f) / 5, (Random.value - .5f) / 5, 1.5f);
                    //Increment the iterator
                    cubeIterator++;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    //Turn off the list of cubes for this part
                    foreach(GameObject thing in cubes)
                    {
                        // Every cube is turned off, including ones never turned on. cubeIterator
                        // is not reset, so a later stage 1 continues from where it stopped.
                        thing.SetActive(false);
                    }
                    //Set force ending timer
                    stage++;
                    // Stages 2 and 3 never touch timer, so this reset is the clock stage 4 starts
                    // from.
                    timer = 0;
                }
                break;

            //First spin point
            case 2:
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    //Turns off pose 0 and turn on pose 1, which rotates the cubes
                    pose0.SetActive(false);
                    pose1.SetActive(true);
                    stage++;
                }
                break;

            //Second spin point
            case 3:
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    stage++;
                }
                break;

            //Spinning and first cube rivet
            case 4:
                // The first second slerps toward targetRotations[0] and the next second toward
                // [1], so the list needs at least two entries. Right Arrow is ignored until timer
                // passes 2. At 5 * deltaTime the Slerp may not reach either target in time.
                if (timer <= 1)
                {
                    //Rotate Pose1 towards first target and iterate timer
                    pose1.transform.rotation = Quaternion.Slerp(pose1.transform.rotation, Quaternion.Euler(targetRotations[0]), Time.deltaTime * 5f);
                    timer += Time.deltaTime;
                }
                else if (timer <= 2)
                {
                    //Rotate Pose1 towards second target and iterate timer
                    pose1.transform.rotation = Quaternion.Slerp(pose1.transform.rotation, Quaternion.Euler(targetRotations[1]), Time.deltaTime * 5f);
                    timer += Time.deltaTime;
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    //Give the first cube a fixed joint
                    startingCubes[0].AddComponent<FixedJoint>();
                    //Turn on rivet
                    rivet.SetActive(true);
                    //Set rivet as fixed joint
                    startingCubes[0].GetComponent<FixedJoint>().connectedBody = rivet.GetComponent<Rigidbody>();
                    //Set rivet to fly at the target
                    rivet.GetComponent<Gravity>().mobile = true;
                    // The first starting cube is jointed to the rivet, and the rivet's Gravity
                    // then pulls both toward its attractedTo.
                    rivet.GetComponent<Gravity>().on = true;
                    //Turn on the target position for the rivet
                    targetRivet.SetActive(true);
                    //Prepare for next part
                    stage++;
                    // Clearing timer here lets the next pass through stage 4 run its two seconds
                    // of spin again.
                    timer = 0;
                }
                break;

            //Spin cubes
            case 5:
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    //Change poses
                    pose0a.SetActive(false);
                    pose1.SetActive(false);
                    pose2.SetActive(true);
                    pose3.SetActive(true);
                    stage++;
                }
                break;

            //Cylinders
            case 6:
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    //Restart cycle
                    stage = 0;
                    //Turn back on cylinders
                    foreach(GameObject thing in cylinders)
                    {
                        // Cylinders are only turned on here. Nothing in this cycle turns them off.
                        thing.SetActive(true);
                    }
                }
                break;



        }
		
	}
}
