/*
 * Builds a word tag from glyph prefabs, centres it, then fades it out and destroys it.
 * CreateDictionary must run before ConstructTag. ConstructTag lays the glyphs out left to right by
 * their GlyphInfo radius, centres the row and starts a 2-unit timer. Update counts that timer down
 * at half speed, so the tag lives 4 s and fades over its last 2 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EventArrange : MonoBehaviour
{
    /// <summary>
    /// Running width of the glyph row. It is never reset, so a second ConstructTag call continues
    /// from the previous width.
    /// </summary>
    float sizeMeasure;
    float prevSize;
    int increment;

    [System.Serializable]
    public struct DictionaryEntry
    {
        public string key;
        public GameObject entry;
    }

    /// <summary>
    /// Inspector-filled glyph list; a repeated key, or calling CreateDictionary twice, makes
    /// Dictionary.Add throw.
    /// </summary>
    public List<DictionaryEntry> dictionary;

    public Dictionary<string, GameObject> glyphDictionary = new Dictionary<string, GameObject>();

    public string eventName;
    public string playerName;

    private GameObject dummyObject;

    /// <summary>
    /// Starts at 0, so ConstructTag must run before this object's first Update, or the timer goes
    /// negative and the object is destroyed at once.
    /// </summary>
    private float timer;
    // Use this for initialization
    void Start()
    {

    }
    void Update()
    {

        // Halving delta time makes a timer of 2 last 4 s: it reaches 1 after 2 s, when fading
        // starts.
        timer -= Time.deltaTime / 2;
        if (timer <= 0)
        {
            Destroy(gameObject);
        }
        else if (timer <= 1)
        {
            foreach (Image thisImage in GetComponentsInChildren<Image>())
            {
                // Alpha follows the timer from 1 down to 0, fading every Image under the tag
                // evenly.
                thisImage.color = new Color(thisImage.color.r, thisImage.color.g, thisImage.color.b, timer);
            }
        }
    }

    public void CreateDictionary()
    {
        foreach (DictionaryEntry entry in dictionary)
        {
            glyphDictionary.Add(entry.key, entry.entry);
        }
    }

    public void ConstructTag(string input)
    {
        // Each character is looked up as a one-character string; a space adds 50 units of width,
        // and a character with no glyph throws KeyNotFoundException.
        for (int i = 0; i < input.Length; i++)
        {
            if (input.Substring(i, 1) == " ")
            {
                sizeMeasure += 50;
            }
            else
            {
                dummyObject = Instantiate(glyphDictionary[input.Substring(i, 1)]);
                dummyObject.transform.SetParent(transform, false);
                // Each glyph is centred one radius past the current width: at width 0, a radius of
                // 20 gives x 20 and a width of 40; a next radius of 15 gives x 55.
                dummyObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(sizeMeasure + prevSize + dummyObject.GetComponent<GlyphInfo>().radius, 0);

                dummyObject.GetComponent<Image>().color = new Color(1, 0, 0);
                sizeMeasure += dummyObject.GetComponent<GlyphInfo>().radius * 2;

            }
        }

        transform.localScale = new Vector3(0.2211f, 0.2211f);

        // GetComponentsInChildren also returns this object's own RectTransform, so the root moves
        // left by half the width too; the next statement moves the root back, leaving only the
        // glyphs shifted. For a width of 100, the glyphs move 50 units left.
        foreach (RectTransform rectTransform in GetComponentsInChildren<RectTransform>())
        {
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x - sizeMeasure / 2, rectTransform.anchoredPosition.y);
        }

        GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x + sizeMeasure/2,
                                                                    GetComponent<RectTransform>().anchoredPosition.y);
        timer = 2;
    }

    /// <summary>
    /// Lays out `eventName` in blue, adds a 50-unit gap, then lays out `playerName` in red, and
    /// centres the whole row as the single-string version does.
    /// </summary>
    public void ConstructTag(string eventName, string playerName)
    {
        for (int i = 0; i < eventName.Length; i++)
        {
            print(eventName.Substring(i, 1));
            if (eventName.Substring(i, 1) == " ")
            {
                sizeMeasure += 50;
            }
            else
            {
                dummyObject = Instantiate(glyphDictionary[eventName.Substring(i, 1)]);
                dummyObject.transform.SetParent(transform, false);
                print(sizeMeasure);
                dummyObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(sizeMeasure + prevSize + dummyObject.GetComponent<GlyphInfo>().radius, 0);

                dummyObject.GetComponent<Image>().color = new Color(0, 0, 1);
                sizeMeasure += dummyObject.GetComponent<GlyphInfo>().radius * 2;

            }
        }

        sizeMeasure += 50;
        for (int i = 0; i < playerName.Length; i++)
        {
            print(playerName.Substring(i, 1));
            if (playerName.Substring(i, 1) == " ")
            {
                sizeMeasure += 50;
            }
            else
            {
                dummyObject = Instantiate(glyphDictionary[playerName.Substring(i, 1)]);
                dummyObject.transform.SetParent(transform, false);
                dummyObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(sizeMeasure + prevSize + dummyObject.GetComponent<GlyphInfo>().radius, 0);

                dummyObject.GetComponent<Image>().color = new Color(1, 0, 0);
                sizeMeasure += dummyObject.GetComponent<GlyphInfo>().radius * 2;

            }
        }

        transform.localScale = new Vector3(0.2211f, 0.2211f);
        print(sizeMeasure);
        foreach (RectTransform rectTransform in GetComponentsInChildren<RectTransform>())
        {
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x - sizeMeasure / 2, rectTransform.anchoredPosition.y);
        }

        GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x + sizeMeasure / 2,
                                                                    GetComponent<RectTransform>().anchoredPosition.y);
        timer = 2;
    }
}
