using UnityEngine;

//This moves the flag along with whoever carries it
public class FlagCube : MonoBehaviour {

    Rigidbody rb;
    GameObject carrier;
    Vector3 targetPosition;
    Vector3 distanceVector;
    BoxCollider collider;
    //Bool so nothing floats when it should be grounded
    bool connected;

	// Use this for initialization
	void Start () {
        //Get references to box collider and rb
        collider = GetComponent<BoxCollider>();
        rb = GetComponent<Rigidbody>();
        //Set position to resting place
        targetPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(carrier != null)
        {
            //If carrier is not null, set targetPosition to just behind carrier
            //Carrier will be null once it hits something. That's how interaction happens
            targetPosition = carrier.transform.position - carrier.transform.forward;
            // The target is one unit behind and one unit below the carrier, measured along the
            // carrier's own axes.
            targetPosition -= carrier.transform.up;
        }
        // Once riveted, the flag is never moved here again, even if a carrier is still set.
        if (!connected)
        {
            //Move to target position
            transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * 10f);
        }

	}
    public void GrabFlag(GameObject player)
    {
        //Assign carrier
        carrier = player;
    }
    public void RivetFlag()
    {
        connected = true;
        print("rivet");
        //Make it SOLID again
        collider.isTrigger = false;
        // Layer 0 is Unity's Default layer.
        gameObject.layer = 0;
    }
    /// <summary>
    /// Any contact drops the carrier. The flag then keeps lerping toward the last target it had.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        //Object hits something once thrown, or thrown to a flag range
        carrier = null;
    }
}
