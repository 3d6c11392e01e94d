using UnityEngine;

public class PlanetRotation : MonoBehaviour 
{
	public float period;
	public GameObject sun;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// One full orbit per period seconds around the sun's up axis; a period of 10 gives 36
		// degrees per second.
		transform.RotateAround (sun.transform.position, sun.transform.up, 360 * Time.deltaTime / period);
	}
}
