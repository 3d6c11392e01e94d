using UnityEngine;

public class BlueFade : MonoBehaviour {

	private bool shifting;
	private float ratio;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (shifting) {
			// Fades from pure blue to white over five seconds. The ratio clamps at 1 and then the
			// fade stops.
			ratio += Time.deltaTime/5f;
			if (ratio >= 1f) {
				ratio = 1f;
				shifting = false;
			}
			GetComponent<MeshRenderer> ().material.color = new Color(ratio,ratio,1f);
		}
	}

	public void BlueShift(){
		GetComponent<MeshRenderer> ().material.color = new Color (0f, 0f, 1f);
		ratio = 0f;
		shifting = true;
	}
}
