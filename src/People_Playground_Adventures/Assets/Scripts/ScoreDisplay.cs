/*
 * Shows an integer score as a row of digit sprites held in front of the main camera. Start builds
 * one digit child and shows 0, and UpdateDisplay fills digits from the ones place leftward, adding
 * children as the number grows. Update turns the row toward the camera and scales it by camera
 * distance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreDisplay : MonoBehaviour {
    /// <summary>
    /// Indexed by digit value, so it needs a sprite for each of 0 through 9.
    /// </summary>
    public List<Sprite> numbers;
    List<GameObject> digits;
    float testTimer;
    int testScore;
    int displayIterator;
    int realignIterator;
    float scaleRatio;
    /// <summary>
    /// The camera distance is divided by this to give the scale, so it must be nonzero, and a
    /// larger value draws the row smaller.
    /// </summary>
    public int scalar;
    GameObject target;
    public Material alwaysTopMat;

    void Start () {
        target = Camera.main.gameObject;
        digits = new List<GameObject>();
        digits.Add(new GameObject());
        digits[0].transform.SetParent(transform);
        digits[0].transform.localPosition = Vector3.zero;
        digits[0].transform.localRotation = Quaternion.Euler(Vector3.zero);
        digits[0].transform.localScale = new Vector3(1f, 1f, 1f);
        digits[0].AddComponent<SpriteRenderer>();
        testTimer = 0f;
        testScore = 0;
        UpdateDisplay(testScore);
	}
	
	// Update is called once per frame
	void Update () {
        transform.LookAt(target.transform.position, target.transform.up);
        // Resets to the parent's origin each frame so that the upward offset applied below does
        // not pile up from frame to frame.
        transform.localPosition = Vector3.zero;
        transform.RotateAround(transform.position, transform.up, 180f);

        scaleRatio = (transform.position - target.transform.position).magnitude;
        scaleRatio /= scalar;
        transform.Translate(target.transform.up * (scaleRatio* 2.75f));
        transform.localScale = new Vector3(scaleRatio, scaleRatio, scaleRatio);
    }

    /// <summary>
    /// score must not be negative, because a negative remainder is not a valid sprite index.
    /// </summary>
    public void UpdateDisplay(int score)
    {
        // Digits fill from the ones place. For 305, digits[0] gets 5 and digits[1] gets 0, the
        // loop ends at 3, and the final statement writes 3 to digits[2].
        displayIterator = 0;
        while(score >= 10)
        {
            digits[displayIterator].GetComponent<SpriteRenderer>().sprite = numbers[score % 10];
            score /= 10;
            displayIterator++;

            if(digits.Count < displayIterator + 1)
            {
                digits.Add(new GameObject());
                digits[displayIterator].transform.SetParent(transform);
                digits[displayIterator].transform.localPosition = Vector3.zero;
                digits[displayIterator].transform.localRotation = Quaternion.Euler(Vector3.zero);
                digits[displayIterator].transform.localScale = new Vector3(1f, 1f, 1f);
                digits[displayIterator].AddComponent<SpriteRenderer>();

                realignIterator = digits.Count - 1;

                foreach (GameObject number in digits)
                {
                    // Runs only when a digit is added. Spacing is 0.65, centered on zero, with
                    // digits[0] rightmost: for three digits x is 0.65, 0 and -0.65.
                    number.transform.localPosition = new Vector3((-0.325f) * (digits.Count-1) + 0.65f*realignIterator, 0f, 0f);
                    realignIterator--;
                }
            }
        }
        digits[displayIterator].GetComponent<SpriteRenderer>().sprite = numbers[score % 10];
    }
}
