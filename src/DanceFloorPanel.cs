/*
 * Flashes a panel's emission colour at random from `possibleColors`: first after 0.5 s, then every
 * 0.25 s. Pressing RightArrow turns the emission black, sets the base colour to white, and
 * disables the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class DanceFloorPanel : MonoBehaviour {

    private float timer;
    public List<Color> possibleColors;
    private MeshRenderer rend;
    private int randomIndex; 
    private Material defaultMaterial;

    // Use this for initialization
    void Start () {

        rend = GetComponent<MeshRenderer>();
        defaultMaterial = rend.material;
        rend.material.color = Color.red;
        rend.material.SetColor("_EmissionColor", Color.white);

        timer = 0.5f;
    }
	
	// Update is called once per frame
	void Update ()
    {
        
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            // `possibleColors` must not be empty, or indexing it throws.
            randomIndex = Random.Range(0, possibleColors.Count);
            rend.material.SetColor("_EmissionColor", possibleColors[randomIndex]);
            // Adding to the timer instead of resetting it keeps the rhythm steady: a timer at
            // -0.03 becomes 0.22.
            timer += 0.25f;
        }


        //Manual Turn off
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            rend.material.SetColor("_EmissionColor", Color.black);
            rend.material.color = Color.white;
            this.enabled = false;
        }
        
    }
}
