/*
 * Shows one of menuItems at a time and cycles through them with Up and Down, wrapping at both
 * ends. On Return it loads the scene at build index selectedItem + 1, so item 0 opens scene 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuSelect : MonoBehaviour {

	// Use this for initialization
	public List<GameObject> menuItems;
	int selectedItem;
	void Start () {
		foreach (GameObject item in menuItems) {
			item.SetActive (false);
		}
		// selectedItem starts at 0, matching this item; the list must be non-empty.
		menuItems [0].SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.UpArrow)){
			menuItems[selectedItem].SetActive(false);
			selectedItem--;
			if(selectedItem<0){
				selectedItem=menuItems.Count-1;
			}
			menuItems[selectedItem].SetActive(true);
		}
		if(Input.GetKeyDown(KeyCode.DownArrow)){
			menuItems[selectedItem].SetActive(false);
			selectedItem++;
			if(selectedItem==menuItems.Count){
				selectedItem=0;
			}
			menuItems[selectedItem].SetActive(true);
		}
		if(Input.GetKeyDown(KeyCode.Return)){
			UnityEngine.SceneManagement.SceneManager.LoadScene(selectedItem+1);
		}
		
	}
}
