using UnityEngine;

/// <summary>
/// A spring-like pull toward targetPoint that grows with distance, while the top is kept turned
/// toward project.
/// </summary>
public class TitleWiggle : MonoBehaviour {
    public Vector3 targetPoint;
    Rigidbody rb;
    public GameObject project;
	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
        rb.AddForce(targetPoint - transform.position);
        // Keeps the current forward and turns the up axis toward project.
        transform.rotation = Quaternion.LookRotation(transform.forward, project.transform.position-transform.position);
	}
}
