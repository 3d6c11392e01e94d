/*
 * Runs an on-screen keyboard that edits a Text name, with one key object active at a time. The Go
 * methods move to the active key's KeyboardKey neighbour, and ActivateKey() types that key's
 * letter or deletes a character when the key is <-. ActivateKey(string) selects a key by letter,
 * and DeactivateKeys hides every other key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NameTyper : MonoBehaviour 
{
	public List<GameObject> keys;
	GameObject activeKey;
	GameObject newKey;

	public GameObject name;
	Text nameText;

	void Start () 
	{
		nameText = name.GetComponent<Text> ();
	}
	public void AddKey(string input)
	{
		nameText.text += input;
	}

	public void ActivateKey(string input)
	{
		for (int i = 0; i < keys.Count; i++) 
		{
			// Stops at the first key whose letter matches exactly, and with no match activeKey is
			// left unchanged.
			if (keys [i].GetComponent<KeyboardKey> ().letter.CompareTo (input) == 0) 
			{
				keys [i].SetActive (true);
				activeKey = keys [i];
				break;
			}
		}
	}

	public void DeactivateKeys()
	{
		for (int i = 0; i < keys.Count; i++) 
		{
			if(keys[i] != activeKey)
				keys [i].SetActive (false);
		}
	}

	public void DeleteKey()
	{
		if (nameText.text.Length > 0)
			nameText.text = nameText.text.Substring (0, nameText.text.Length - 1);
	}

	public void GoUp()
	{
		// The neighbour must be assigned, and it replaces activeKey after the old key is hidden.
		newKey = activeKey.GetComponent<KeyboardKey> ().up;
		activeKey.SetActive (false);
		newKey.SetActive (true);
		activeKey = newKey;
	}

	public void GoDown()
	{
		newKey = activeKey.GetComponent<KeyboardKey> ().down;
		activeKey.SetActive (false);
		newKey.SetActive (true);
		activeKey = newKey;
	}

	public void GoLeft()
	{
		newKey = activeKey.GetComponent<KeyboardKey> ().left;
		activeKey.SetActive (false);
		newKey.SetActive (true);
		activeKey = newKey;
	}

	public void GoRight()
	{
		newKey = activeKey.GetComponent<KeyboardKey> ().right;
		activeKey.SetActive (false);
		newKey.SetActive (true);
		activeKey = newKey;
	}

	public void ActivateKey()
	{
		// Backspace on an empty name does nothing.
		if (activeKey.GetComponent<KeyboardKey> ().letter.CompareTo ("<-") == 0) {
			if (nameText.text.Length > 0)
				nameText.text = nameText.text.Substring (0, nameText.text.Length - 1);
		}
		else
			nameText.text += activeKey.GetComponent<KeyboardKey> ().letter;
	}
}
