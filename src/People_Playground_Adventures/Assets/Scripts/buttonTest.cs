using UnityEngine;

public class buttonTest : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Logs this object's layer index once, at start.
        print(gameObject.layer);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
