/*
 * Pulls this body toward the scrapper every frame and, on hitting any part of a Wall, removes the
 * constraints on all of that wall's rigidbodies.
 */
using UnityEngine;

public class TEST_DrawnToScrapper : MonoBehaviour
{
    Rigidbody rb;

    public GameObject scrapper;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Acceleration mode ignores mass, so the pull is 500 units/s² toward the scrapper; the
        // away-from direction is negated.
        rb.AddForce((transform.position - scrapper.transform.position).normalized * -500f, ForceMode.Acceleration);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GetComponentInParent<Wall>() != null)
        {
            // The Wall is found through the hit object's parents, and every rigidbody under it is
            // freed.
            foreach (Rigidbody i in collision.gameObject.GetComponentInParent<Wall>().gameObject.GetComponentsInChildren<Rigidbody>())
            {
                i.constraints = RigidbodyConstraints.None;
            }
        }
    }
}
