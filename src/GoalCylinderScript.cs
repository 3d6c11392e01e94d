/*
 * A trigger volume that tells TreasureTroveToken objects when they enter or leave it, and keeps a
 * score. Each ScorePoint call raises the score by one, then shows it on the child ScoreDisplay and
 * passes it to the PlayerControl on the object tagged "GameController".
 */
using UnityEngine;

public class GoalCylinderScript : MonoBehaviour {
    private GameObject controller;
    private int score;

    private ScoreDisplay scoreDisplayScript;

    // Use this for initialization
    void Start () {
        // Requires an object tagged "GameController" with a PlayerControl component, or ScorePoint
        // fails.
        controller = GameObject.FindGameObjectWithTag("GameController");

        scoreDisplayScript = GetComponentInChildren<ScoreDisplay>();

    }
	
	// Update is called once per frame
	void Update () {
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.GetComponents<TreasureTroveToken>().Length > 0)
        {
            other.gameObject.GetComponent<TreasureTroveToken>().SetTroveCylinder(gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponents<TreasureTroveToken>().Length > 0)
        {
            other.gameObject.GetComponent<TreasureTroveToken>().LeaveTroveCylinder();
        }
    }

    public void ScorePoint()
    {
        score++;

        scoreDisplayScript.UpdateDisplay(score);
        // Passes this cylinder's own GameObject so PlayerControl can tell which score entry to
        // update.
        controller.GetComponent<PlayerControl>().SetPlayerMenuScore(gameObject, score);
    }
}
