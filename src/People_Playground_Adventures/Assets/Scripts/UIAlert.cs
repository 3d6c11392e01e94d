/*
 * Spawns short fading text alerts on the player canvas, with player names blue when friendly and
 * red otherwise. Each alert first asks the UIArrange on the canvas or a parent to shift earlier
 * entries. It then instantiates text objects from exemplars and places them by anchored position
 * from the given widths. Each TextFade target is set to the spot just placed, so the text holds
 * there until a later shift. The J, L and K keys fire sample alerts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAlert : MonoBehaviour {

    /// <summary>
    /// Its own or a parent's UIArrange receives the shift calls, and every spawned text is parented
    /// to it.
    /// </summary>
    public Canvas playerUI;
    /// <summary>
    /// Instantiated for each part of a normal alert, so it needs Text and TextFade components.
    /// </summary>
    public GameObject textExemplar;
    GameObject dummy;
    int iterator;
    RectTransform transformDummy;
    List<GameObject> delayStartList;
    List<string> delayStringList;
    List<bool> delayFriendlyList;
    public GameObject largeTextExemplar;
    GameObject dummyChild;

    // Use this for initialization
    void Start () {
        delayStartList = new List<GameObject>();
        delayStringList = new List<string>();
        delayFriendlyList = new List<bool>();
        iterator = 0;
	}

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            CreateLargeAlert("player 3", true, "Riveted ", 101, 104, 28);
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            CreateAlert("player 1", true, " has taken the flag", 117, 15);
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            CreateAlert("player 1", true, " tagged ", 52, "player 2", 51, false, 15);
        }
    }

    /// <summary>
    /// size and size2 are the widths of the text and the name, and the pair is centered using
    /// integer division. For the J sample (101, 104), half is 102, so the text sits at x -1 and the
    /// name at 103. rearrangeSize moves existing EventArrange entries left instead of pushing texts
    /// down.
    /// </summary>
    public void CreateLargeAlert(string playerName, bool friendly, string input, int size, int size2, int rearrangeSize)
    {
        //Adjust Everything
        playerUI.GetComponentInParent<UIArrange>().LargeRearrange(rearrangeSize);

        //dummy is text followed by name (friendly or not)
        //FOR TEXT
        dummy = Instantiate(largeTextExemplar);
        dummy.GetComponent<Text>().text = input;
        dummy.transform.SetParent(playerUI.transform);
        transformDummy = dummy.GetComponent<RectTransform>();
        transformDummy.anchoredPosition3D = new Vector3(-((size + size2) / 2) + size, -100, 0);
        transformDummy.localScale = new Vector3(1f, 1f, 1f);
        // The target is read after placement because TextFade moves the world position; with no
        // target set, the text would slide toward the origin.
        dummy.GetComponent<TextFade>().SetTargetPosition(dummy.transform.position);

        dummyChild = Instantiate(largeTextExemplar);
        dummyChild.GetComponent<Text>().text = playerName;
        dummyChild.transform.SetParent(playerUI.transform);
        if (friendly)
        {
            dummyChild.GetComponent<Text>().color = Color.blue;
        }
        else
        {
            dummyChild.GetComponent<Text>().color = Color.red;
        }
        transformDummy = dummyChild.GetComponent<RectTransform>();
        transformDummy.anchoredPosition3D = new Vector3(-((size + size2) / 2) +size2 + size, -100, 0);
        transformDummy.localScale = new Vector3(1f, 1f, 1f);
        dummy.GetComponent<TextFade>().SetTargetPosition(dummy.transform.position);
        dummyChild.GetComponent<TextFade>().SetTargetPosition(dummyChild.transform.position);
    }

    //Variant that has player names (make sure the extrems are in 1 and 3)
    public void CreateAlert(string playerName, bool friendly, string input, int size, string player2Name, int size2, bool friendly2, int rearrangeSize)
    {
        //Adjust Everything
        playerUI.GetComponentInParent<UIArrange>().Rearrange(rearrangeSize);

        //Friendly Bool
        //dummy is text followed by name (friendly or not)
        //FOR TEXT
        dummy = Instantiate(textExemplar);
        dummy.GetComponent<Text>().text = player2Name;
        dummy.transform.SetParent(playerUI.transform);
        transformDummy = dummy.GetComponent<RectTransform>();
        // Builds the line right to left: player2Name at x 0, input to its left, and playerName
        // furthest left. For the K sample (52, 51) these are x 0, -56 and -103.
        transformDummy.anchoredPosition3D = new Vector3(0, -15, 0);
        transformDummy.localScale = new Vector3(1f, 1f, 1f);
        dummy.GetComponent<Text>().text = player2Name;
        if (friendly2)
        {
            dummy.GetComponent<Text>().color = Color.blue;
        }
        else
        {
            dummy.GetComponent<Text>().color = Color.red;
        }
        dummy.GetComponent<TextFade>().SetTargetPosition(dummy.transform.position);

        dummy = Instantiate(textExemplar);
        dummy.GetComponent<Text>().text = input;
        dummy.transform.SetParent(playerUI.transform);
        transformDummy = dummy.GetComponent<RectTransform>();
        transformDummy.anchoredPosition3D = new Vector3(0 - size2, -15, 0);
        transformDummy.anchoredPosition3D = new Vector3(0 - size2 -5, -15, 0);
        transformDummy.localScale = new Vector3(1f, 1f, 1f);
        dummy.GetComponent<TextFade>().SetTargetPosition(dummy.transform.position);

        dummy = Instantiate(textExemplar);
        dummy.GetComponent<Text>().text = playerName;
        if (friendly)
        {
            dummy.GetComponent<Text>().color = Color.blue;
        }
        else
        {
            dummy.GetComponent<Text>().color = Color.red;
        }
        dummy.transform.SetParent(playerUI.transform);
        transformDummy = dummy.GetComponent<RectTransform>();
        transformDummy.localScale = new Vector3(1f, 1f, 1f);

        transformDummy.anchoredPosition3D = new Vector3(0 - size - size2, -15, 0);
        // Set after anchoredPosition, so the right and top edges end here. The rect's size and
        // position adjust while its left and bottom edges stay put.
        transformDummy.offsetMax = new Vector2(0 - size - size2 - 5, -15);
        dummy.GetComponent<TextFade>().SetTargetPosition(dummy.transform.position);
    }

    /// <summary>
    /// Two-part line: input at x 0 and the colored name to its left, with its right edge 5 units
    /// short of the input. For the L sample (117), the name sits at -117 with its right edge at
    /// -122.
    /// </summary>
    public void CreateAlert(string playerName, bool friendly, string input, int size, int rearrangeSize)
    {
        //Adjust Everything
        playerUI.GetComponentInParent<UIArrange>().Rearrange(rearrangeSize);

        //Friendly Bool
        //dummy is text followed by name (friendly or not)
        //FOR TEXT
        dummy = Instantiate(textExemplar);
        dummy.GetComponent<Text>().text = input;
        dummy.transform.SetParent(playerUI.transform);
        transformDummy = dummy.GetComponent<RectTransform>();
        transformDummy.anchoredPosition3D = new Vector3(0, -15, 0);
        transformDummy.localScale = new Vector3(1f, 1f, 1f);
        dummy.GetComponent<TextFade>().SetTargetPosition(dummy.transform.position);

        //FOR WRITING THE COLOUR OF THE NAME
        dummy = Instantiate(textExemplar);
        dummy.GetComponent<Text>().text = playerName;
        if (friendly)
        {
            dummy.GetComponent<Text>().color = Color.blue;
        }
        else
        {
            dummy.GetComponent<Text>().color = Color.red;
        }
        dummy.transform.SetParent(playerUI.transform);
        transformDummy = dummy.GetComponent<RectTransform>();
        transformDummy.localScale = new Vector3(1f, 1f, 1f);
        transformDummy.anchoredPosition3D = new Vector3(-size, -15, 0);
        transformDummy.offsetMax = new Vector2(-size - 5, -15);
        dummy.GetComponent<TextFade>().SetTargetPosition(dummy.transform.position);
    }
}
