/*
 * Pressing Space records where the jump icon is and steers the rigidbody toward that spot each
 * frame, until any collision ends the jump.
 */
using UnityEngine;

public class GravJump : MonoBehaviour {

    public GameObject jumpIcon;
    Vector3 jumpPoint;
    bool jumping;
    Rigidbody rb;

	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
        jumping = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(jumping)
        {
            // Velocity is set to the remaining offset, so speed drops as the point nears; for
            // example, 10 units away gives a speed of 10.
            rb.velocity = jumpPoint - transform.position;
        }
        if(Input.GetKeyDown(KeyCode.Space))
        {
            jumpPoint = jumpIcon.transform.position;
            jumping = true;
        }

	}

    void OnCollisionEnter(Collision collision)
    {
        jumping = false;
    }
}
