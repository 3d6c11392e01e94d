/*
 * Flashes the mesh blue and then fades back to the colour captured by SetColor, which must run
 * before BlueShift.
 */
using UnityEngine;
using System.Timers;

public class PanelingBlueFade : MonoBehaviour 
{
	bool shifting;
	float ratio;

	Color color;
	// Use this for initialization
	void Start () 
	{
	}
	// Update is called once per frame
	void Update () 
	{
		if (shifting) 
		{
			// Dividing by 5 makes the fade take five seconds.
			ratio += Time.deltaTime/5;

			if (ratio >= 1) 
			{
				ratio = 1;
				shifting = false;
			}
			GetComponent<MeshRenderer> ().material.color = Vector4.Lerp(new Vector4(0, 0f, 1f, 1f), color, ratio);
		}
	}

	public void SetColor()
	{
		color = GetComponent<MeshRenderer>().material.color;
	}

	public void BlueShift()
	{
		GetComponent<MeshRenderer> ().material.color = new Color (0f, 0, 1f);
		ratio = 0;
		shifting = true;
	}
}
