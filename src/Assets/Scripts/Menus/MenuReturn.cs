using UnityEngine;

public class MenuReturn : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Escape loads build index 0, so the menu scene must be first in the build.
		if(Input.GetKeyDown(KeyCode.Escape)){
			UnityEngine.SceneManagement.SceneManager.LoadScene (0);
		}
	}
}
