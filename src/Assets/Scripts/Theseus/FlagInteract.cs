using UnityEngine;

//This script handles all flag interactions
//The flag bit stuff is in FlagLocation, while the interaction is in FlagCube
public class FlagInteract : MonoBehaviour {

    //This is the reference for the button prompt
    public GameObject flagGrab;
    GameObject flag;
    bool paused;

    private void Update()
    {
        //Selects the flag to be thrown
        if (Input.GetKeyDown(KeyCode.E) && !paused)
        {
            //If flag is not null, the player must be near a flag
            if(flag != null)
            {
                // Grabbing passes this player to the FlagCube child and stops the home blocks from
                // spawning.
                flag.GetComponentInChildren<FlagCube>().GrabFlag(this.gameObject);
                flag.GetComponent<FlagLocation>().TakeFlag();
            }
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        //Good collider check
        if(collision.gameObject.tag == "Flag")
        {
            //Turn on the button prompt and accessible flag
            flagGrab.SetActive(true);
            // Only the most recently entered flag is kept. Leaving any flag clears it, even while
            // still inside another flag's trigger.
            flag = collision.gameObject;
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        //Good collider check
        if (collision.gameObject.tag == "Flag")
        {
            //Turn off the button prompt and flag
            flagGrab.SetActive(false);
            flag = null;
        }
    }

    public void Pause(bool input)
    {
    }
}
