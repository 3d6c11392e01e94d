/*
 * Pause(true) saves a Rigidbody's linear and angular velocity and Pause(false) writes them back,
 * so the motion can be restored.
 */
using UnityEngine;

public class RigidbodyPause : MonoBehaviour
{
    Rigidbody rb;
    Vector3 storedVelocity, angularVelocity;

	// Use this for initialization
	void Start ()
    {
        // Logs the object's name when there is no Rigidbody; rb stays null then.
        if (GetComponents<Rigidbody>().Length > 0)
        {
            rb = GetComponent<Rigidbody>();
        }
        else
        {
            Debug.Log(gameObject.name);
        }
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void Pause (bool input)
    {
        // Errors, such as Pause(false) while rb is null, are logged with the object's name instead
        // of thrown.
        try
        {
            if (input)
            {
                // Fetches rb here in case Pause runs before Start.
                if (rb == null)
                {
                    rb = GetComponent<Rigidbody>();
                }
                storedVelocity = rb.velocity;
                angularVelocity = rb.angularVelocity;
            }
            else
            {
                rb.angularVelocity = angularVelocity;
                rb.velocity = storedVelocity;
            }
        }
        catch(System.Exception ex)
        {
            Debug.Log("ERROR:"+ ex.Message+" "+gameObject.name);
        }
    }
}
