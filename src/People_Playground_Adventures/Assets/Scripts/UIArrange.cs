/*
 * Moves earlier alert entries aside when a new one arrives, and spawns event entries from an
 * exemplar. Rearrange eases TextFade texts downward, and LargeRearrange shifts EventArrange
 * entries left at once. TestRearrange pushes EventArrange entries down by their own height before
 * a new one is added at the origin. The M key adds a sample entry with a random name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIArrange : MonoBehaviour {
    RectTransform dummyRectTransform;
    GameObject dummyGameObject;
    public GameObject eventArrangeExemplar;
    public List<string> playerNamesList;
    int randomIndex;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M) && playerNamesList.Count > 0)
        {
            // The upper bound is exclusive, so with three names the index is 0 to 2; the count
            // check keeps the range from being empty.
            randomIndex = Random.Range(0, playerNamesList.Count);
            // Runs before the new entry is instantiated, so only the older entries move down.
            TestRearrange();
            dummyGameObject = Instantiate(eventArrangeExemplar);
            dummyGameObject.transform.SetParent(transform);
            dummyGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            dummyGameObject.GetComponent<EventArrange>().CreateDictionary();
            dummyGameObject.GetComponent<EventArrange>().ConstructTag("RIVETED", playerNamesList[randomIndex]);
        }
    }

    public void CreateAlert(string input)
    {
        dummyGameObject = Instantiate(eventArrangeExemplar);
        dummyGameObject.transform.SetParent(transform);
        dummyGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        dummyGameObject.GetComponent<EventArrange>().CreateDictionary();
        dummyGameObject.GetComponent<EventArrange>().ConstructTag(input);
    }
    public void Rearrange(int offset)
    {
        foreach (TextFade script in GetComponentsInChildren<TextFade>())
        {
            if (script.gameObject.GetComponent<LargeText>() == null)
            {
            // Measured from where the text is now, not from its previous target. Texts that carry
            // LargeText keep their place.
            script.SetTargetPosition(script.gameObject.transform.position-(new Vector3(0, offset, 0)));
            }
        }
    }

    public void LargeRearrange(int offset)
    {
        foreach (EventArrange script in GetComponentsInChildren<EventArrange>())
        {
            dummyRectTransform = script.gameObject.GetComponent<RectTransform>();
            dummyRectTransform.anchoredPosition = new Vector2(dummyRectTransform.anchoredPosition.x - offset, dummyRectTransform.anchoredPosition.y);
        }
    }

    public void TestRearrange()
    {
        foreach (EventArrange script in GetComponentsInChildren<EventArrange>())
        {
            dummyRectTransform = script.gameObject.GetComponent<RectTransform>();
            // Each entry moves down by 100 times its vertical scale, so an entry at scale 0.5
            // moves 50 units.
            dummyRectTransform.anchoredPosition = new Vector2(dummyRectTransform.anchoredPosition.x , dummyRectTransform.anchoredPosition.y - script.gameObject.transform.localScale.y*100);
        }
    }
}
