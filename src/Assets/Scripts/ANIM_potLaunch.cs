using UnityEngine;

public class ANIM_potLaunch : MonoBehaviour {

	public GameObject floorPanel;
	private Rigidbody rb;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Right arrow hides the floor panel, frees all constraints and launches the body forward
		// with an impulse of 12.
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			floorPanel.SetActive (false);
			rb.constraints = RigidbodyConstraints.None;
			rb.AddForce (transform.forward * 12f, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Any trigger contact brings the panel back.
	/// </summary>
	public void OnTriggerEnter(){
		floorPanel.SetActive (true);
	}
}
