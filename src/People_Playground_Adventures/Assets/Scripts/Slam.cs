/*
 * Knocks ragdoll characters over when this rigidbody hits them hard enough. FixedUpdate stores the
 * velocity at each physics step, and OnCollisionEnter subtracts the hit body's velocity from it.
 * If that difference is past a threshold, the hit character's TurnOnRagdoll gets the difference
 * and the hit rigidbody.
 */
using UnityEngine;

public class Slam : MonoBehaviour {
    Rigidbody body;
    float collisionAcceleration;
    Vector3 currVelocity;
    Vector3 accelerationVector;

	// Use this for initialization
	void Start () {
        body = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        //Continually update velocity
        currVelocity = body.velocity;
	}

    //Beating people up
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GetComponentsInParent<RagdollSwitch_AI>().Length > 0)
        {
            print(collision.collider.gameObject);
            print(collision.collider.attachedRigidbody.velocity);
            print(body.velocity);
            // Uses the velocity stored at the last physics step rather than body.velocity, which
            // the impact may already have changed. The hit collider needs an attached rigidbody,
            // or this read fails.
            accelerationVector = currVelocity - collision.collider.attachedRigidbody.velocity;
            collisionAcceleration = accelerationVector.magnitude;
            print(collisionAcceleration);
            // RagdollSwitch_AI needs a relative speed above 2. RagdollSwitchTest is checked only
            // when no AI script is found and needs above 50. Moving at (5,0,0) into a body at
            // (1,0,0) gives 4, which is enough for the first only.
            if (collision.collider.gameObject.GetComponentInParent<RagdollSwitch_AI>() != null && collisionAcceleration > 2f)
            {
                collision.collider.gameObject.GetComponentInParent<RagdollSwitch_AI>().TurnOnRagdoll(accelerationVector, collision.collider.attachedRigidbody, true);
            }
        }
        else if (collision.gameObject.GetComponentsInParent<RagdollSwitchTest>().Length > 0)
        {
            print(collision.collider.gameObject);
            print(collision.collider.attachedRigidbody.velocity);
            print(body.velocity);
            accelerationVector = currVelocity - collision.collider.attachedRigidbody.velocity;
            collisionAcceleration = accelerationVector.magnitude;
            print(collisionAcceleration);
            if (collision.collider.gameObject.GetComponentInParent<RagdollSwitchTest>() != null && collisionAcceleration > 50f)
            {
                collision.collider.gameObject.GetComponentInParent<RagdollSwitchTest>().TurnOnRagdoll(accelerationVector, collision.collider.attachedRigidbody, true);
            }
        }
    }
}
