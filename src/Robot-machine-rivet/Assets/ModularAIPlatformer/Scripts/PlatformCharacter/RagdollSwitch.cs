/*
 * Switches a character between a single-collider, constrained body and a ragdoll. Start disables
 * every child capsule and box collider except the root box and freezes the rigidbody.
 * TurnOnRagdoll reverses that. Colliding with a "Block"-tagged object triggers the ragdoll and
 * pushes each child rigidbody.
 */
using UnityEngine;



    public class RagdollSwitch : MonoBehaviour {

        // Use this for initialization
        void Start () {

            foreach (CapsuleCollider col in GetComponentsInChildren<CapsuleCollider>())
            {
                col.enabled = false;
            }
            foreach (BoxCollider boxCol in GetComponentsInChildren<BoxCollider>())
            {
                boxCol.enabled = false;
            }
            // GetComponentsInChildren includes this object, so the loop above also disabled the
            // root box collider; this re-enables only that one.
            GetComponent<BoxCollider>().enabled = true;
            GetComponent<RigidbodyFreezeControl>().SetRigidbodyConstraints(true);

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void TurnOnRagdoll(bool gravityOn)
        {
        
            foreach (CapsuleCollider col in GetComponentsInChildren<CapsuleCollider>())
            {
                col.enabled = true;
            }
            foreach (BoxCollider boxCol in GetComponentsInChildren<BoxCollider>())
            {
                boxCol.enabled = true;
            }
            // This runs after the loops for the same reason: the root box is among the colliders
            // just enabled and must be turned back off so only the limb colliders act.
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<RigidbodyFreezeControl>().SetRigidbodyConstraints(false);
            GetComponent<RigidbodyGravityControl>().SetRigidbodyGravity(gravityOn);
        
        }



    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Block")
        {
            TurnOnRagdoll(true);
            foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
            {
                // Each child body gets the block's velocity vector applied as a force, under the
                // default force mode.
                body.AddForce(collision.gameObject.GetComponent<Rigidbody>().velocity);
            }
            
        }
        else
        {
            // Any other collision re-applies the rigidbody freeze.
            GetComponent<RigidbodyFreezeControl>().SetRigidbodyConstraints(true);
        }
        print("thing");
    }
}
