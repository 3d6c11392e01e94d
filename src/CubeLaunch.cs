using UnityEngine;

public class CubeLaunch : MonoBehaviour {

    public GameObject target;

    // Use this for initialization
    void Start () {
        // Impulse grows with distance: a target 3 units away gives a 60-unit impulse.
        GetComponent<Rigidbody>().AddForce((target.transform.position - transform.position) * 20, ForceMode.Impulse);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
