using System.Collections.Generic;
using UnityEngine;

//This is attached to fish and the Heliosphere
// Originally done because I couldn't figure out how to get rid of a non-destroyed riveted object
// Ended up using this to implement bigger force availability to both the fish and the Heliosphere
public class WreckingBall : MonoBehaviour {

    //Local rigidbody reference
    Rigidbody rb;
    //List of timers for each riveted object
    List<float> timers;
    //List of references to each riveted objects
    List<FixedJoint> joints;
    //Iterator for timers
    private int listIterator;
    //Timer for lockout between successive riveted object destruction
    private float timer;
    //Editor switch for Heliosphere to make sure it's down the line
    public bool destroy;
    private GameObject dummyRivet;
    private GameObject dummyObject;
    private Vector3 savedVector;

    // Use this for initialization
    void Start () {
        //Get reference
        rb = GetComponent<Rigidbody>();
        //Initialize lists
        timers = new List<float>();
        joints = new List<FixedJoint>();
        //Set timer
        timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
        //Reset iterator
        listIterator = 0;

        //Tick down if timer is not 0
        if(timer > 0)
        {
            timer -= Time.deltaTime;
        }

        //Keep Heliosphere moving to make sure it truly follows through
        if (destroy)
        {
            // While destroy is set, x velocity is held at -20 and z at 0 every frame, and y is
            // left to physics.
            rb.velocity = new Vector3(-20f, rb.velocity.y, 0);
        }
    }
    private void OnCollisionEnter(Collision collision)
    {

        //Make player ragdoll
        if(collision.collider.gameObject.GetComponents<RagdollSwitchTest>().Length > 0)
        {
            // The player and AI checks are separate ifs, so an object with both components gets
            // both ragdolls. This differs from DominoControl.
            collision.collider.gameObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll(rb.velocity, collision.rigidbody, true);
        }
        //Make AI ragdoll
        if(collision.collider.gameObject.GetComponents<RagdollSwitch_AI>().Length > 0)
        {
            collision.collider.gameObject.GetComponent<RagdollSwitch_AI>().TurnOnRagdollLaunch(rb.velocity, collision.rigidbody, true);
        }
        print("Wrecking ball " + rb.velocity);

        //Destroy fixed joints on the FISH
        foreach (FixedJoint joint in collision.gameObject.GetComponents<FixedJoint>())
        {

            //Get projectile/rivet
            dummyRivet = joint.connectedBody.gameObject.GetComponent<Gravity>().attractedTo;
            //Check what throws the rivet (Should always be Projectile, but you never know)
            if (dummyRivet.GetComponents<Projectile_AI>().Length > 0)
            {
                //Get object
                dummyObject = dummyRivet.GetComponent<Projectile_AI>().rivetedObject;
            }
            else if (dummyRivet.GetComponents<Projectile>().Length > 0)
            {
                //Get object
                dummyObject = dummyRivet.GetComponent<Projectile>().rivetedObject;
            }
            //Check to see if any remaining FixedJoints connected to the object are the same as the fixed joint in question. It should always be one if there's a Projectile/Projectile_AI object to match
            foreach (FixedJoint thing in dummyObject.GetComponents<FixedJoint>())
            {
                // The chain runs joint to body, then Gravity.attractedTo to the rivet, then
                // rivetedObject to the other end. Only the first joint on that object whose body
                // is this rivet is removed. DestroyImmediate removes it now, so the count check
                // below no longer sees it; Destroy would wait until the end of the frame.
                if(thing.connectedBody.gameObject == dummyRivet)
                {
                    //Destroy joint if found
                    DestroyImmediate(thing);
                    break;
                }
            }
            //Turn on AI gravity, if there's no joint on the object left, and it has an AI gravity component (T/F)
            if (dummyObject.GetComponents<FixedJoint>().Length == 0 && dummyObject.GetComponents<ArtificialGravity>().Length > 0)
            {
                // Gravity returns only once the object has no FixedJoint left at all.
                dummyObject.GetComponent<ArtificialGravity>().gravityOn = true;
            }

            //Destroy rivet
            Destroy(joint.connectedBody.gameObject.GetComponent<Gravity>().attractedTo);
            //Destroy rivet's object (should always be the rivet, but ¯\_(ツ)_/¯)
            Destroy(joint.connectedBody.gameObject);
            //Destroy the joint
            Destroy(joint);
        }

        //Destroy fixed joints on the BALL (All checks should be the exact same as before)
        foreach (FixedJoint joint in GetComponents<FixedJoint>())
        {
            //Get projectile/rivet
            dummyRivet = joint.connectedBody.gameObject.GetComponent<Gravity>().attractedTo;
            // If the rivet has neither projectile component, dummyObject keeps whatever it held
            // from the previous joint or collision.
            if (dummyRivet.GetComponents<Projectile_AI>().Length > 0)
            {
                dummyObject = dummyRivet.GetComponent<Projectile_AI>().rivetedObject;
            }
            else if (dummyRivet.GetComponents<Projectile>().Length > 0)
            {
                dummyObject = dummyRivet.GetComponent<Projectile>().rivetedObject;
            }
            foreach (FixedJoint thing in dummyObject.GetComponents<FixedJoint>())
            {
                if (thing.connectedBody.gameObject == dummyRivet)
                {
                    //Destroy joint if found
                    DestroyImmediate(thing);
                    break;
                }
            }
            if (dummyObject.GetComponents<FixedJoint>().Length == 0 && dummyObject.GetComponents<ArtificialGravity>().Length > 0)
            {
                dummyObject.GetComponent<ArtificialGravity>().gravityOn = true;
            }
            //Destroy rivet
            Destroy(joint.connectedBody.gameObject.GetComponent<Gravity>().attractedTo);
            // These Destroy calls take effect at the end of the frame. GetComponents returned an
            // array, so removing joints does not change this loop.
            Destroy(joint.connectedBody.gameObject);
            Destroy(joint);
        }

        //Turn on artificial gravity component
        GetComponent<ArtificialGravity>().gravityOn = true;
    }
    public void WreckingBallRivetTrackAdd(GameObject projectile)
    {
    }
}
