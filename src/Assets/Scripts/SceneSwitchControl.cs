/*
 * Survives scene loads and carries match settings and spawned bots into the next scene.
 * SetSceneValues creates the bots and stores the score and time limits, and DestroyThis removes
 * the bots in botList and then itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneSwitchControl : MonoBehaviour
{
    public bool used;
    public List<GameObject> botList;
    public int targetScore;
    public int timeLimit;
    public GameObject botExemplar;

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        botList = new List<GameObject>();
    }

    public void SetSceneValues(int numBotsInput, int targetScoreInput, int timeLimitInput)
    {
        // botList is created in Start, so this must run after Start.
        for (int i = 0; i < numBotsInput; i++)
        {
            botList.Add(Instantiate(botExemplar));
            // Each new bot's JumpTarget gets a fresh empty GameObject tagged Player as its point,
            // which is kept across loads; DestroyThis destroys only the bots in botList.
            botList[botList.Count - 1].GetComponentInChildren<JumpTarget>().point = new GameObject();
            botList[botList.Count - 1].GetComponentInChildren<JumpTarget>().point.tag = "Player";
            DontDestroyOnLoad(botList[botList.Count - 1].GetComponentInChildren<JumpTarget>().point);
            DontDestroyOnLoad(botList[i]);
        }
        targetScore = targetScoreInput;
        timeLimit = timeLimitInput;
    }

    public void DestroyThis()
    {
        foreach (GameObject i in botList)
        {
            Destroy(i);
        }
        Destroy(gameObject);
    }
}
