using UnityEngine;
using UnityEngine.UI;

public class ButtonInteract : MonoBehaviour {

    private RaycastHit buttonFind;
    public Camera cam;
    public GameObject spawner;
    public GameObject toy;
    public Text interact;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Each Q press spawns another toy at the spawner, with no limit on the count.
		if(Input.GetKeyDown(KeyCode.Q))
        {
            Instantiate(toy, spawner.transform.position, Quaternion.identity);
        }
	}
}
