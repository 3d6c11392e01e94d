using UnityEngine;

//This is attached to every player
public class TreasureTroveToken : MonoBehaviour {

    //Used for keeping track of where player is
    GameObject currentCylinder;
    //Editor variable that stops scoring while paused
    public bool paused;
    //Bool for if you're in the cage
    public bool inTrove;
    //Timer for points
    float timer;

	// Use this for initialization
	void Start () {
        //Start in non-paused state
        paused = false;
	}
	
	// Update is called once per frame
	void Update () {
		//While player is unpaused
        if (!paused)
        {
            if (currentCylinder != null)
            {
                //When player is in cage, tick down timer
                timer -= Time.deltaTime;
                // The timer starts at 1 on entry, so the first point comes after one second
                // inside. Pausing freezes the countdown without resetting it.
                if (timer <= 0)
                {
                    //When timer ends, give point and restart timer
                    currentCylinder.GetComponent<GoalCylinderScript>().ScorePoint();
                    timer = 1f;
                }
            }
        }
	}
    public void SetTroveCylinder(GameObject input)
    {
        //Set variables for in cage
        inTrove = true;
        currentCylinder = input;
        timer = 1f;
    }
    public void LeaveTroveCylinder()
    {
        //Reset variables for leaving the cage
        inTrove = false;
        // The timer is left as it is, because the next entry resets it to 1.
        currentCylinder = null;
    }
}
