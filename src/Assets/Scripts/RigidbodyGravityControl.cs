using UnityEngine;

public class RigidbodyGravityControl : MonoBehaviour
{
    public bool gravity;

    // Use this for initialization
    void Start()
    {
        //changes rigidbody gravity to the inputted value on start
        if (gravity)
        {
            // Covers this object's own Rigidbody and its active children; inactive children are
            // skipped.
            foreach (Rigidbody i in GetComponentsInChildren<Rigidbody>())
            {
                i.useGravity = true;
            }
        }
        else
        {
            foreach (Rigidbody i in GetComponentsInChildren<Rigidbody>())
            {
                i.useGravity = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    // takes a boolean input and if its on it sets all objects' useGravity to true and kinematic to true
    // then vice versa
    public void SetRigidbodyGravity(bool input)
    {
        if (input)
        {
            foreach (Rigidbody i in GetComponentsInChildren<Rigidbody>())
            {
                i.useGravity = true;
            }
            // Only this object's own Rigidbody changes kinematic state, and children keep theirs.
            // This object must itself carry a Rigidbody.
            GetComponent<Rigidbody>().isKinematic = true;
        }
        else
        {
            foreach (Rigidbody i in GetComponentsInChildren<Rigidbody>())
            {
                i.useGravity = false;
            }
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
