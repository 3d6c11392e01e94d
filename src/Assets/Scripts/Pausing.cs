/*
 * Runs a keyboard pause menu with three entries: play, main menu and quit. Escape opens or closes
 * it, the arrow keys move the highlight with wrap-around, and Return acts on the highlighted
 * entry. The highlighted entry shows a black panel with white text; the others show a white panel
 * with black text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Pausing : MonoBehaviour {

    public bool paused;
    public GameObject pauseMenu;

    /// <summary>
    /// The values double as indexes into pausePanels and pauseTexts, so both lists need entries 0
    /// to 2 in this order.
    /// </summary>
    private enum CurrentMenu
    {
        play,
        mainmenu,
        quit
    }
    private CurrentMenu curMenu;
    public List<CanvasRenderer> pausePanels;
    public List<Text> pauseTexts;

	void Start () {
		
	}
	
	void Update () {
        if (paused)
        {
            // Closing resets the current entry to the unhighlighted colors, so the menu reopens
            // without a stale highlight.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                pausePanels[(int)curMenu].SetColor(new Color(1, 1, 1, 1));
                pauseTexts[(int)curMenu].color = new Color(0, 0, 0, 1);
                paused = false;
                pauseMenu.SetActive(false);
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                pausePanels[(int)curMenu].SetColor(new Color(1, 1, 1, 1));
                pauseTexts[(int)curMenu].color = new Color(0, 0, 0, 1);
                // Up from play wraps around to quit; from any other entry it steps back one.
                if (curMenu == CurrentMenu.play)
                {
                    curMenu = CurrentMenu.quit;
                }
                else
                {
                    curMenu -= 1;
                }
                pausePanels[(int)curMenu].SetColor(new Color(0, 0, 0, 1));
                pauseTexts[(int)curMenu].color = new Color(1, 1, 1, 1);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                pausePanels[(int)curMenu].SetColor(new Color(1, 1, 1, 1));
                pauseTexts[(int)curMenu].color = new Color(0, 0, 0, 1);
                // Down from quit wraps around to play; from any other entry it steps forward one.
                if (curMenu == CurrentMenu.quit)
                {
                    curMenu = CurrentMenu.play;
                }
                else
                {
                    curMenu += 1;
                }
                pausePanels[(int)curMenu].SetColor(new Color(0, 0, 0, 1));
                pauseTexts[(int)curMenu].color = new Color(1, 1, 1, 1);
            }
            else if (Input.GetKeyDown(KeyCode.Return))
            {
                // Play resumes, mainmenu loads the scene named "mainmenu", and quit exits the
                // application.
                if (curMenu == CurrentMenu.play)
                {
                    paused = false;
                    pauseMenu.SetActive(false);
                }
                else if (curMenu == CurrentMenu.mainmenu)
                {
                    SceneManager.LoadScene("mainmenu");
                }
                else
                {
                    Application.Quit();
                }
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                paused = true;
                // Opening always moves the highlight back to play.
                curMenu = CurrentMenu.play;
                pausePanels[(int)curMenu].SetColor(new Color(0, 0, 0, 1));
                pauseTexts[(int)curMenu].color = new Color(1, 1, 1, 1);
                pauseMenu.SetActive(true);
            }
        }
    }

}
