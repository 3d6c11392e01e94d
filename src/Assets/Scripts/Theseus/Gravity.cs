using UnityEngine;

//Attached to attached things and held things
public class Gravity : MonoBehaviour {

    //Reference for who this should be attached to (for rivets)
    public GameObject attractedTo;
    //Direction
    public Vector3 direction;
    Rigidbody rb;
    //This turns it on or off
    public bool on;
    //This controls whether to use the attached to or not
    public bool mobile;
    //Local reference
    playerMovementt player;
    //Previous velocity and angular velocity to always hold object with same force
    Vector3 storeVelocity;
    Vector3 storeAngularVelocity;
    //Figure out if a player is connected to this object
    public bool playerConnected;


	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		if(attractedTo != null && mobile && on)
        {
            //Drag towards attracted to
            direction = attractedTo.transform.position - transform.position;
            // Acceleration is 30 times the offset, which acts as an undamped spring. At 2 units
            // away it is 60 units/s². It is applied only while attractedTo is set and both mobile
            // and on are true.
            rb.AddForce(30f *direction, ForceMode.Acceleration);
        }
	}
}
