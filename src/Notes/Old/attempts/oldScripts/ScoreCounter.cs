using UnityEngine;
using UnityEngine.UI;

public class ScoreCounter : MonoBehaviour
{
    int score;
    Text text;
    public GameObject scoreDisplayObject;
    ScoreDisplay scoreDisplayScript;
    // Start is called before the first frame update
    void Start()
    {
        scoreDisplayScript = scoreDisplayObject.GetComponent<ScoreDisplay>();
    }

    // Update is called once per frame
    void Update()
    {
        print("ScoreCounter");
    }

    /// <summary>
    /// score starts at 0. Start must have run first, or the display script is still unassigned.
    /// </summary>
    public void IncrementScore() {
        score++;
        scoreDisplayScript.UpdateDisplay(score);
    }
}
