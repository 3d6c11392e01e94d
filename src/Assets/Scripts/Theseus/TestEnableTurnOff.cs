using UnityEngine;

public class TestEnableTurnOff : MonoBehaviour {
    TestSubjectTurnOff subjectScript;

	// Use this for initialization
	void Start () {
        subjectScript = GetComponent<TestSubjectTurnOff>();
        // This needs a TestSubjectTurnOff on the same object, or GetComponent returns null here.
        subjectScript.thingy = true;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
