using UnityEngine;



    public class RagdollSwitch : MonoBehaviour {

        // Use this for initialization
        void Start () {

            foreach (CapsuleCollider us in GetComponentsInChildren<CapsuleCollider>())
            {
                us.enabled = false;
            }
            foreach (BoxCollider us in GetComponentsInChildren<BoxCollider>())
            {
                us.enabled = false;
            }
            GetComponent<BoxCollider>().enabled = true;
            GetComponent<RigidbodyFreezeControl>().SetRigidbodyConstraints(true);

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void TurnOnRagdoll(bool gravityOn)
        {
        
            foreach (CapsuleCollider us in GetComponentsInChildren<CapsuleCollider>())
            {
                us.enabled = true;
            }
            foreach (BoxCollider us in GetComponentsInChildren<BoxCollider>())
            {
                us.enabled = true;
            }
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<RigidbodyFreezeControl>().SetRigidbodyConstraints(false);
            GetComponent<RigidbodyGravityControl>().SetRigidbodyGravity(gravityOn);
        
        }



    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Block")
        {
            TurnOnRagdoll(true);
            foreach (Rigidbody us in GetComponentsInChildren<Rigidbody>())
            {
                us.AddForce(collision.gameObject.GetComponent<Rigidbody>().velocity);
            }
            
        }
        else
        {
            GetComponent<RigidbodyFreezeControl>().SetRigidbodyConstraints(true);
        }
        print("thing");
    }
}
