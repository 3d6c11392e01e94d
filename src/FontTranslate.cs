/*
 * At Start, builds a row of glyph prefabs that spells the upper-cased text of the `input` Text
 * component. Spaces add 50 units of width, and each glyph is placed one GlyphInfo radius past the
 * current width, then adds its full diameter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class FontTranslate : MonoBehaviour
{

    [System.Serializable]
    public struct DictionaryEntry
    {
        public string key;
        public GameObject entry;
    }

    public List<DictionaryEntry> dictionary;

    public Dictionary<string, GameObject> glyphDictionary = new Dictionary<string, GameObject>();

    public GameObject input;

    private string text;

    private float widthIterator;

    private GameObject dummyObject;

    // Use this for initialization
    void Start()
    {
        foreach (DictionaryEntry entry in dictionary)
        {
            // A repeated key makes Dictionary.Add throw.
            glyphDictionary.Add(entry.key, entry.entry);
        }


        text = input.GetComponent<Text>().text;
        // Text is upper-cased first, so `dictionary` only needs upper-case keys for letters; any
        // character with no key throws when it is looked up.
        text = text.ToUpper();

        widthIterator = 0;

        for (int i = 0; i < text.Length; i++)
        {
            if (text.Substring(i,1) == " ")
            {
                widthIterator += 50.0f;
            }
            else
            {
                dummyObject = Instantiate(glyphDictionary[text.Substring(i, 1)]);
                dummyObject.transform.SetParent(transform);
                // With a running width of 0 and a radius of 25, the glyph sits at x 25 and the
                // width becomes 50.
                dummyObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(widthIterator + dummyObject.GetComponent<GlyphInfo>().radius, 0);
                widthIterator += dummyObject.GetComponent<GlyphInfo>().radius * 2;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
