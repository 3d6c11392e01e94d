/*
 * Turns a string into a row of glyph sprites parented to this object, using prefabs keyed by
 * single characters. CreateDictionary must copy the serialized list into glyphDictionary before
 * SetNametag runs, because SetNametag looks up each upper-cased non-space character there.
 * NormalizeNametag afterwards swaps every child glyph's material for defaultMat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IndicatorGlyphCreation : MonoBehaviour {
	[System.Serializable]
	public struct DictionaryEntry
	{
		public string key;
		public GameObject entry;
	}


	public bool debug;

	public Dictionary<string, GameObject> glyphDictionary = new Dictionary<string, GameObject>();

	public List<DictionaryEntry> dictionary;


	public string text;
	float widthIterator;
	GameObject dummyObject;
	public Material defaultMat;
	public bool hidden;
	// Use this for initialization
	void Start () 
	{
		
	}

	public void SetNametag(string name)
	{
		text = name;
		text = text.ToUpper ();
		widthIterator = 0;

		if(debug)
			print (text);

		for(int i = 0; i < text.Length; i ++)
		{
			if(debug)
			{
				print (widthIterator);
			}
			if (text.Substring (i,1) == " ")
				widthIterator += .5f;
			else
			{
				// A character with no entry in glyphDictionary throws KeyNotFoundException.
				dummyObject = Instantiate(glyphDictionary[text.Substring(i,1)]);
				if (hidden) {
					dummyObject.layer = gameObject.layer;
				}
				dummyObject.transform.SetParent (transform);

				dummyObject.transform.localScale = new Vector3 (2f, 2f, 2f);
				// For example, a radius-20 glyph sits at widthIterator + 0.5 and then advances it
				// by 1, while a space only advances it by 0.5.
				dummyObject.transform.localPosition = new Vector3 (widthIterator + dummyObject.GetComponent<GlyphInfo> ().radius / 40, 0f, 0f);
				dummyObject.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);

				widthIterator += (dummyObject.GetComponent<GlyphInfo> ().radius / 20);
			}

		}

		// Shifts this object left by twice the total width, so one radius-20 glyph followed by a
		// space gives an x of -3.
		transform.localPosition = new Vector3 (-(widthIterator) * 2, transform.localPosition.y, transform.localPosition.z);

	}

	public void CreateDictionary()
	{
		// Dictionary.Add throws on a repeated key, so a second call, or a list with duplicate
		// keys, fails partway.
		foreach(DictionaryEntry entry in dictionary)
		glyphDictionary.Add(entry.key, entry.entry);
	}

	public void NormalizeNametag()
	{
		GlyphInfo[] children = GetComponentsInChildren<GlyphInfo> ();
		for (int i = 0; i < children.Length; i++) {
			children[i].gameObject.GetComponent<SpriteRenderer> ().material = defaultMat;
		}
	}
}
