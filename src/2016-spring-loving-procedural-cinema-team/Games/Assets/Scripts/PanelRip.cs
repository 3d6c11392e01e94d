using UnityEngine;

public class PanelRip : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	void OnCollisionEnter(Collision collision)
	{
		// Hitting anything not tagged Planet frees all rigidbody constraints, so the panel can
		// move and spin.
		if (collision.gameObject.tag != "Planet") 
		{
			print (gameObject.name + " collided with " + collision.gameObject.name); 

			GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
			print (collision.gameObject.GetComponent<Rigidbody> ().velocity);
		}
	}
}
