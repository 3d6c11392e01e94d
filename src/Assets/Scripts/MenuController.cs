/*
 * Runs a keyboard menu through four screens: main, level select and two level start screens. Enum
 * values double as list indices, so canvasList follows CurrentScreen order, mainPanelList and
 * mainTextList follow CurrentMainSelection, and levelPanelList follows CurrentLevelSelection. The
 * selected item gets a black panel and white text, the others white and black. Left and Right move
 * the selection with wraparound. Return advances a screen by hiding one canvas and showing the
 * next, and on a start screen it loads that level's scene by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {
	enum CurrentScreen{
		main,
		levelSelect,
		cubeStart,
		playgroundStart
	}
	/// <summary>
	/// This selection also decides which start screen Return opens.
	/// </summary>
	enum CurrentLevelSelection{
		cube,
		playground
	}
	enum CurrentMainSelection{
		play,
		quit
	}
	CurrentScreen curScreen;
	CurrentLevelSelection curLevel;
	CurrentMainSelection curMain;
	public List<GameObject> canvasList;
	public List<Text> mainTextList;
	public List<CanvasRenderer> mainPanelList;
	public List<CanvasRenderer> levelPanelList;
	// Use this for initialization
	void Start () {
		curScreen = CurrentScreen.main;
		curLevel = CurrentLevelSelection.cube;
		curMain = CurrentMainSelection.play;
		// Starts on play, shown highlighted.
		mainPanelList[(int)curMain].SetColor(new Color(0,0,0,1));
		mainTextList [(int)curMain].color = new Color (1, 1, 1, 1);

	}
	
	// Update is called once per frame
	void Update () {


		if (curScreen == CurrentScreen.main) {
			if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				mainPanelList[(int)curMain].SetColor(new Color(1,1,1,1));
				mainTextList [(int)curMain].color = new Color (0, 0, 0, 1);
				// Wraps from the first item to the last; with two items, Left and Right both just
				// toggle.
				if (curMain == CurrentMainSelection.play) {
					curMain = CurrentMainSelection.quit;
				} else {
					curMain--;
				}
				mainTextList [(int)curMain].color = new Color (1, 1, 1, 1);
				mainPanelList[(int)curMain].SetColor(new Color(0,0,0,1));
			}
			if (Input.GetKeyDown (KeyCode.RightArrow)) {
				mainPanelList[(int)curMain].SetColor(new Color(1,1,1,1));
				mainTextList [(int)curMain].color = new Color (0, 0, 0, 1);
				if (curMain==CurrentMainSelection.quit) {
					curMain = CurrentMainSelection.play;
				} else {
					curMain++;
				}
				mainTextList [(int)curMain].color = new Color (1, 1, 1, 1);
				mainPanelList[(int)curMain].SetColor(new Color(0,0,0,1));
			}
			if (Input.GetKeyDown (KeyCode.Return)) {
				if (curMain == CurrentMainSelection.play) {
					
					// Swapping the active canvas relies on canvasList order matching
					// CurrentScreen.
					canvasList[(int)curScreen].SetActive (false);
					curScreen = CurrentScreen.levelSelect;
					canvasList[(int)curScreen].SetActive (true);
					// Only panels change color on level select; it has no text entries.
					levelPanelList[(int)curLevel].SetColor(new Color(0,0,0,1));
				}
				if(curMain == CurrentMainSelection.quit){
					Application.Quit();
				}
			}

		} else if (curScreen == CurrentScreen.levelSelect) {
			if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				levelPanelList[(int)curLevel].SetColor(new Color(1,1,1,1));
				// Uses the same wraparound as the main screen.
				if(curLevel == CurrentLevelSelection.cube){
					curLevel = CurrentLevelSelection.playground;
				}
				else{
					curLevel--;
				}
				levelPanelList[(int)curLevel].SetColor(new Color(0,0,0,1));
			}
			if (Input.GetKeyDown (KeyCode.RightArrow)) {
				levelPanelList[(int)curLevel].SetColor(new Color(1,1,1,1));
				if(curLevel == CurrentLevelSelection.playground){
					curLevel = CurrentLevelSelection.cube;
				}
				else{
					curLevel++;
				}
				levelPanelList[(int)curLevel].SetColor(new Color(0,0,0,1));
			}
			if (Input.GetKeyDown (KeyCode.Return)) {
				print (curLevel);
				switch(curLevel){
				case CurrentLevelSelection.cube:
					canvasList[(int)curScreen].SetActive (false);
					curScreen = CurrentScreen.cubeStart;
					canvasList[(int)curScreen].SetActive (true);
					break;
				case CurrentLevelSelection.playground:
					canvasList[(int)curScreen].SetActive (false);
					curScreen = CurrentScreen.playgroundStart;
					canvasList[(int)curScreen].SetActive (true);
					break;
				}
			}
		} else if (curScreen == CurrentScreen.cubeStart) {
			if(Input.GetKeyDown(KeyCode.Return)){
				// Scene names must match scenes included in the build settings.
				UnityEngine.SceneManagement.SceneManager.LoadScene ("newcube");
			}
		} else if (curScreen == CurrentScreen.playgroundStart) {
			if(Input.GetKeyDown(KeyCode.Return)){
				UnityEngine.SceneManagement.SceneManager.LoadScene ("display");
			}
		}
	}
}
