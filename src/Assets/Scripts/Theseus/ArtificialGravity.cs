using System.Collections.Generic;
using UnityEngine;

//This handles the custom gravity for the game
public class ArtificialGravity : MonoBehaviour {

    //Local rigidbody reference
    Rigidbody rb;
    //Used to find the direction to the gravity direction
    public Vector3 gravity;
    //Used for grid setup
    private Vector3 targetPoint;
    //Editor variable that controls if gravity is on
    public bool gravityOn;
    //Old float used for a timer, can get easily removed
    private float dummyFloat;
    //What map it is currently on
    public playerMovementt.Map currentMap;
    //List of planets on current map
    public List<GameObject> planets;
    //(If applicable) Current planet the player is on
    public GameObject currentPlanet;
    //RayCast used by solar_system gravity
    RaycastHit planetGravityHit;


	// Use this for initialization
	void Start () {
        //Get reference
        rb = GetComponent<Rigidbody>();
        //Set constantly on by default
        gravityOn = true;
        //Set planets list
        planets = new List<GameObject>();
        // FindGameObjectsWithTag returns only active objects, so a planet activated after Start is
        // not in this list.
        foreach(GameObject planet in GameObject.FindGameObjectsWithTag("Planet"))
        {
            //Adds new planet to list
            planets.Add(planet);
        }
	}
	
	// Update is called once per frame
	void Update () {
        //Switch based on map
        switch (currentMap)
        {
            //This is the script for Roman_Numerals' gravity
            case playerMovementt.Map.cube:

            //Stop gravity acceleration, since there'll only ever be one direction it's pulling towards
            gravity = Vector3.zero;
            // targetPoint is cleared every frame because the grid branch below treats a zero axis
            // as one that was not set this frame.
            targetPoint = Vector3.zero;

            //Check if player is outside of the grid
            if (Mathf.Abs(transform.position.x) > 56 || Mathf.Abs(transform.position.y) > 56 || Mathf.Abs(transform.position.z) > 56)
            {

                //This section figures out what the gravity is for each axis
                if (Mathf.Abs(transform.position.x) > 56)
                {
                    // Outside the 56 boundary, each axis past it pulls outward with strength 1 in
                    // its own sign. For example, (60, -70, 10) gives (1, -1, 0) before the
                    // priority pass.
                    gravity.x = 1f * SignCalc(transform.position.x);
                }
                if (Mathf.Abs(transform.position.y) > 56)
                {
                    gravity.y = 1f * SignCalc(transform.position.y);
                }
                if (Mathf.Abs(transform.position.z) > 56)
                {
                    gravity.z = 1f * SignCalc(transform.position.z);
                }

                //This section figures out which axis should be priority for pulling.
                //It should be the one the player is farthest from the center on
                if (gravity.x != 0)
                {
                    // The priority pass keeps only the axis farthest from the centre, so gravity
                    // ends as a single unit axis. With (60, -70, 10) it becomes (0, -1, 0). On a
                    // tie the earlier axis wins: x over y, y over z.
                    if (gravity.y != 0 && Mathf.Abs(transform.position.y) > Mathf.Abs(transform.position.x))
                    {
                        gravity.x = 0f;
                    }
                    else
                    {
                        gravity.y = 0f;
                    }
                    if (gravity.z != 0 && Mathf.Abs(transform.position.z) > Mathf.Abs(transform.position.x))
                    {
                        gravity.x = 0f;
                    }
                    else
                    {
                        gravity.z = 0f;
                    }
                }
                // This runs after the x block, so y may already be cleared here. It only needs to
                // settle y against z.
                if (gravity.y != 0)
                {
                    if (gravity.z != 0 && Mathf.Abs(transform.position.z) > Mathf.Abs(transform.position.y))
                    {
                        gravity.y = 0f;
                    }
                    else
                    {
                        gravity.z = 0f;
                    }
                }

                
            }
            else
            {
                //This is where the player works within the grid

                    //Sets up the grid for the player to lock into, using the same checks as before
                    if (Mathf.Abs(transform.position.x) > 16)
                    {
                        // Inside the boundary, each axis past 16 targets the plane at plus or
                        // minus 16. For example, x = 20 targets 16 and pulls back inward by 4.
                        targetPoint.x = 16 * SignCalc(transform.position.x);
                    }
                    if (Mathf.Abs(transform.position.y) > 16)
                    {
                        targetPoint.y = 16 * SignCalc(transform.position.y);
                    }
                    if (Mathf.Abs(transform.position.z) > 16)
                    {
                        targetPoint.z = 16 * SignCalc(transform.position.z);
                    }

                    //Any axis the player does NOT need to move to stay in the grid, are set to the player's current position
                    if(targetPoint.x == 0f)
                    {
                        // A zero here means the axis was not set above, so it copies the player's
                        // position and adds no pull. A position of exactly 0 behaves the same way.
                        targetPoint.x = transform.position.x;
                    }
                    if (targetPoint.y == 0f)
                    {
                        targetPoint.y = transform.position.y;
                    }
                    if (targetPoint.z == 0f)
                    {
                        targetPoint.z = transform.position.z;
                    }

                //This determines the direction current to the targetPoint, which maps it to the grid
                gravity = (targetPoint - transform.position).normalized;
            }

            //Pull towards whatever gravity is
            if (gravityOn)
            {
                // When every axis is within 16, the target equals the position and gravity is the
                // zero vector, so nothing is applied. A unit gravity gives 5 * 9.8 = 49 units/s².
                rb.AddForce(gravity * 5f * 9.8f, ForceMode.Acceleration);
            }

            // Only the cube map has a case. Every other map, solar_system included, gets no force
            // from this script.
            break;
        }

	}

    //This sets what the currentMap variable is
    public void SetMap(playerMovementt.Map input)
    {
        currentMap = input;
    }

    //This figures out whether the number should be 1 or -1 (or 0)
    private float SignCalc(float input)
    {
        // Returns 1 for positive input and -1 for negative input. Callers only pass values whose
        // magnitude is above 16 or 56, so the input is never zero; 0/0 would give NaN, not 0.
        return Mathf.Abs(input) / input;
    }

    private void OnCollisionEnter(Collision collision)
    {
        //Glues the player to the planet on the Solar_System map
        if(currentMap == playerMovementt.Map.solar_system)
        {
            // Only a collision with currentPlanet on the solar_system map parents the player. The
            // player then moves with that planet's transform.
            if(collision.gameObject == currentPlanet)
            {
                transform.SetParent(currentPlanet.transform);
            }
        }
    }
}
