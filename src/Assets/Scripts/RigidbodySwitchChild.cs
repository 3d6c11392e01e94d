using UnityEngine;

public class RigidbodySwitchChild : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Unity calls this only when one side of the contact has a non-kinematic Rigidbody.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
    }
}
