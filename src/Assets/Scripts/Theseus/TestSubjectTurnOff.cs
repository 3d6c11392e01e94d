using UnityEngine;

public class TestSubjectTurnOff : MonoBehaviour {

    /// <summary>
    /// TestEnableTurnOff sets this to true in its Start.
    /// </summary>
    public bool thingy;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
