using UnityEngine;

//This spawns the floating blocks that surround the flag while it is at home
public class FlagLocation : MonoBehaviour {

    //The block prefab to instantiate
    public GameObject ring;
    //Timer for block spawning rate
    float timer;
    //Block object
    GameObject curRing;
    bool flagAtHome;

	// Use this for initialization
	void Start () {
        //Flag starts at home
        flagAtHome = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(flagAtHome)
        {
            //Count up for timer
            timer += Time.deltaTime;
            // One block spawns every 0.5 s while the flag is home. Blocks are parented to the
            // flag, so they move with it. Nothing here sets flagAtHome back to true after
            // TakeFlag.
            if(timer >= .5f)
            {
                //Spawn new block just above the flag
                curRing = Instantiate(ring, transform.position + transform.up * .5f, transform.rotation, transform);
                //Turn the block on its side
                curRing.transform.RotateAround(curRing.transform.position, transform.right, 90);
                //Reset timer
                timer = 0;
            }
        }
	}
    public void TakeFlag()
    {
        //Stop spawning blocks
        flagAtHome = false;
    }
}
