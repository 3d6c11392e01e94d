using UnityEngine;

//Attached to the cube used for only the Roman_Numeral map
public class CubeGoalCheck : MonoBehaviour {

    //Reference for goal cylinder, used to find the XZ coordinates
    public GameObject goalCylinder;
    //Reference for score counter
    public GameObject scoreCounter;
    //Reference for score counter script
    private ScoreCounter scoreCounterScript;
    //Y value for inside the cylinder
    private float upperBound;
    //Y value for outside the cylinder
    private float lowerBound;
    //Position vector, which will be the cube position with the cylinder Y position
    private Vector3 dummyPos;
    //Timer for counting up scored points
    private float timer;

	// Use this for initialization
	void Start () {
        //Get reference to score counter script
        scoreCounterScript = scoreCounter.GetComponent<ScoreCounter>();
        //Y values
        upperBound = -85.972f;
        // Scoring needs the cube's y between -96 and -85.972, both ends included.
        lowerBound = -96f;
    }
	
	// Update is called once per frame
	void Update () {
        //Check to see if cube is in between Y values
	    if(transform.position.y <= upperBound && transform.position.y >= lowerBound)
        {
            //Start dummyPos as cube position
            dummyPos = transform.position;
            //Change Y value to cylinder position
            dummyPos.y = goalCylinder.transform.position.y;
            //Check to see if the distance between the positions is small enough (12f)
            if((dummyPos - goalCylinder.transform.position).magnitude < 12f)
            {
                //When entered, tick timer up
                timer += Time.deltaTime;
            }
            else
            {
                //When not in the cylinder, reset timer
                timer = 0f;
            }
        }
        else
        {
            //Not in cylinder, reset timer
            timer = 0;
        }
        // The timer resets whenever the cube leaves the 12-unit horizontal radius or the y band,
        // so each point needs one unbroken second. Any time past 1 is dropped, so 3.5 s inside
        // scores 3.
        if(timer >= 1f)
        {
            //When timer reaches a second, add a point and reset the timer
            scoreCounterScript.IncrementScore();
            timer = 0f;
        }
	}
}
