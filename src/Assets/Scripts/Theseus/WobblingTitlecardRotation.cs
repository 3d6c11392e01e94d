using UnityEngine;

//This is so the Scrapper is interesting to look at during player's turn
public class WobblingTitlecardRotation : MonoBehaviour {

    //Scrapper robot arm for physics
    public GameObject scrapperBit;
    Rigidbody rb;
    //Direction robot is supposed to turn, since it's unstable
    public int transformInt;

    // Use this for initialization
    void Start()
    {
        //Get references
        rb = scrapperBit.GetComponent<Rigidbody>();
        //Drop max velocity so robot doesn't go crazy
        rb.maxAngularVelocity = .2f;
    }

    // Update is called once per frame
    void Update()
    {
        //Make it stay in a non-crazy range
        if (scrapperBit.transform.rotation.eulerAngles.z > 15 && scrapperBit.transform.rotation.eulerAngles.z < 180)
        {
            // eulerAngles z runs from 0 to 360, so a 15-degree lean the other way reads as 345.
            // Past 15 degrees either way, a 0.5 torque pushes back toward upright. Inside that
            // band the last direction continues at full strength 1, so the arm swings through and
            // back.
            transformInt = -1;
            rb.AddTorque(0.5f * transformInt * scrapperBit.transform.forward, ForceMode.Acceleration);
        }
        else if(scrapperBit.transform.rotation.eulerAngles.z < 345 && scrapperBit.transform.rotation.eulerAngles.z > 180)
        {
            transformInt = 1;
            rb.AddTorque(0.5f * transformInt * scrapperBit.transform.forward, ForceMode.Acceleration);
        }
        else
        {
            //Ride the wave
            rb.AddTorque(transformInt * scrapperBit.transform.forward, ForceMode.Acceleration);
        }
    }
}
