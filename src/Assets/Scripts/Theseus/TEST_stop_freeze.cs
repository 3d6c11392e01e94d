using UnityEngine;


public class TEST_stop_freeze : MonoBehaviour {

    Rigidbody rb;

	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnCollisionEnter(Collision collision)
    {
        print(collision.collider.gameObject);
        // The first contact frees every position and rotation constraint on this body.
        rb.constraints = RigidbodyConstraints.None;
    }
}
