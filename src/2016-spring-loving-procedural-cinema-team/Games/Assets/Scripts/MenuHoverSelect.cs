/*
 * Makes a menu entry that reports hovers and clicks to the Control component on the
 * GameController, toggles its arrow, and colours itself and a paired side entry when highlighted.
 * When side is set, Start shows the human-readable name of the bound key in the side entry's text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MenuHoverSelect : MonoBehaviour, IPointerEnterHandler
{
	GameObject control;

	public GameObject arrow;
	public GameObject side;

	public Color defaultColor;

	public enum MenuState
	{
		NotPaused, BasePauseMenu, KeyConfigMenu
	}

	Color selectionColor;

	public KeyCode keyBinding;
	string keyString;
	public MenuState targetMenuState;

	void Start()
	{
		selectionColor = new Color (50f/255f, 50f/255f, 50f/255f, 100f/255f);
		control = GameObject.FindGameObjectWithTag ("GameController");

		// Only entries with a side slot show a key, and the tagged GameController must exist when
		// this runs.
		if (side != null)
			ChangeKey (control.GetComponent<Control>().keyToHumanDictionaryLookUp(keyBinding.ToString()));
	}

	void Update()
	{

	}

	public void OnPointerEnter(PointerEventData data)
	{
		control.GetComponent<Control> ().ActivateSelectedBaseObject (this.gameObject);
		print ("Thing");
	}

	public void ActivateArrow(bool input)
	{
		arrow.SetActive (input);
	}

	public void ClickButton(int input)
	{
		print ("click");
		control.GetComponent<Control> ().ActivateSelectedBaseObject (this.gameObject);

		// Input 0 switches to the menu named by targetMenuState and input 2 loads the titlecard
		// scene, while any other value only selects this entry.
		switch(input)
		{
			case 0:
				control.GetComponent<Control> ().ChangeMenu (targetMenuState.ToString());
			break;

			case 2:
				SceneManager.LoadScene ("titlecard");
			break;
		}
	}

	public void ActivateHighlight(bool input)
	{
		if (input)
		{
			this.GetComponent<Image> ().color = new Color(50f/255f, 50f/255f, 50f/255f, 100f/255f);
			// side must be assigned, since both branches mirror the highlight onto it.
			side.GetComponent<MenuHoverSelect> ().ActivateSideHighlight (input);
		}
		else
		{
			GetComponent<Image> ().color = defaultColor;
			side.GetComponent<MenuHoverSelect> ().ActivateSideHighlight (input);
		}
	}

	public void ActivateSideHighlight(bool input)
	{
		if (input)
		{
			this.GetComponent<Image> ().color = new Color(50f/255f, 50f/255f, 50f/255f, 100f/255f);
		}
		else
		{
			GetComponent<Image> ().color = defaultColor;
		}
	}

	public void ChangeKey(string keyString)
	{
		side.GetComponentInChildren<Text> ().text = keyString;
	}
}
