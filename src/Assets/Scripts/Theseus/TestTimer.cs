using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//This is the countdown when you reach a new map
public class TestTimer : MonoBehaviour {

    //sprites for the different numbers
    public List<Sprite> numbers;
    //List with 4 empty game objects for each image
    public List<GameObject> timerDigits;
    //Editor variable for how long
    public float timer;
    //Variables measuring time
    public int seconds;
    /// <summary>
    /// The timer value from the editor is in minutes. numbers must hold the sprites 0 to 9 in
    /// order, and the total must stay under 100 minutes. timerDigits[0] and [1] are the seconds
    /// ones and tens digits; [2] and [3] are the minutes ones and tens digits.
    /// </summary>
    public int minutes;

	// Use this for initialization
	void Start () {
        //Set time in minutes, so it's easier to use
        timer = timer * 60;
	}
	
	// Update is called once per frame
	void Update () {

        //Lower timer
        timer -= Time.deltaTime;
        //Hold at 00:00 once the countdown is over
        if (timer < -1)
        {
            // Holding at -1 makes timer + 1 equal zero, so the display stops at 00:00. Adding 1
            // rounds the display up: 0.3 s left shows 00:01.
            timer = -1;
        }

        //Get current minutes
        minutes = (int)(timer + 1) / 60;
        //Get extra seconds
        seconds = (int)(timer + 1) % 60;

        //Check if seconds has a 0
        if (seconds < 10)
        {
            //Set to 0
            timerDigits[1].GetComponent<Image>().sprite = numbers[0];
            //Set first one to seconds
            timerDigits[0].GetComponent<Image>().sprite = numbers[seconds];
        }
        else
        {
            //Mod to get rid of first digit
            timerDigits[0].GetComponent<Image>().sprite = numbers[seconds % 10];
            //Divide to get rid of first digit
            seconds = seconds / 10;
            //Set to tens digit
            timerDigits[1].GetComponent<Image>().sprite = numbers[seconds];
        }

        //Check if minutes has a 0
        if (minutes < 10)
        {
            //Set to 0
            timerDigits[3].GetComponent<Image>().sprite = numbers[0];
            //Set first one to minutes
            timerDigits[2].GetComponent<Image>().sprite = numbers[minutes];
        }
        else
        {
            //Mod to get rid of first digit
            timerDigits[2].GetComponent<Image>().sprite = numbers[minutes % 10];
            //Divide to get rid of first digit
            minutes = minutes / 10;
            //Set to tens digit
            timerDigits[3].GetComponent<Image>().sprite = numbers[minutes];
        }



	}
}
