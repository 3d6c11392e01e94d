/*
 * Drives the main menu. Start clears leftover players and keeps one unused SceneSwitchControl.
 * DisplaySetupPanel opens the player lobby, where each controller in currentControllers can join
 * once, and BeginGame hands the dropdown choices to that SceneSwitchControl before loading the
 * game scene in the background. Update watches for joins while in the lobby state, and in the
 * setup state it fades the indicator images in once the load is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour 
{
	public GameObject gameModeDropdown;
	public GameObject numBotsDropdown;
	public GameObject targetScoreDropdown;
	public GameObject timeLimitDropdown;

	GameObject sceneSwitchControl;

	public GameObject panel;

	public List<GameObject> playerPanels;
	int iterator;
	int numPlayers;
	float timer;
	bool showStart;
	public List<GameObject> indicators;
	List<Image> indicatorSprites;

	enum Menus
	{
		none, gameSetup, playerLobby
	}
	Menus currentMenu;

	List<string> currentControllers;
	void Start () 
	{
		currentControllers = new List<string> ();
		currentControllers.Add ("KeyboardReturn");
		currentControllers.Add ("Joystick1Start");

		currentMenu = Menus.none;

		foreach (string joystick in Input.GetJoystickNames ())
		{
			print (joystick);	
		}

		Cursor.lockState = CursorLockMode.Confined;
		timer = 0;
		showStart = false;

		indicatorSprites = new List<Image> ();
		foreach (GameObject indicator in indicators) 
		{
			indicatorSprites.Add (indicator.GetComponent<Image> ());
		}

		GameObject[] destroyPlayers = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject player in destroyPlayers)
		Destroy (player);

		// Used controllers are destroyed, and if several unused ones exist, the last one found is
		// kept.
		GameObject[] sceneControllers = GameObject.FindGameObjectsWithTag ("SceneInputContainer");
		foreach (GameObject gameObj in sceneControllers) 
		{
			if (gameObj.GetComponent<SceneSwitchControl> ().used)
				gameObj.GetComponent<SceneSwitchControl> ().DestroyThis ();
			else
				sceneSwitchControl = gameObj;
		}
	}
	void Update ()
	{
		if (currentMenu == Menus.playerLobby) 
		{
			iterator = 0;

			// The index only advances when no join happens, because RemoveAt shifts the next
			// controller into the current slot.
			while(iterator < currentControllers.Count)
			{
				if (Input.GetAxis (currentControllers [iterator]) > 0) 
				{
					print (Input.GetAxis (currentControllers [iterator]));
					// Each join takes the next panel in playerPanels, so there must be at least as
					// many panels as controllers.
					playerPanels[numPlayers].GetComponent<PlayerPanel> ().PlayerJoin(currentControllers[iterator]);
					numPlayers ++;
					currentControllers.RemoveAt (iterator);

					foreach (string thing in currentControllers)
						print (thing);
				}
				else
					iterator ++;
			}
		}

		if (currentMenu == Menus.gameSetup) 
		{
			
			if (showStart) 
			{
				if (timer < 1) {
					// Alpha follows the timer and reaches full opacity about one second after the
					// load becomes ready.
					timer += Time.deltaTime;
					foreach (Image image in indicatorSprites) {
						image.color = new Color (1, 1, 1, timer);
					}
				} else 
				{
					foreach (Image image in indicatorSprites) 
					{
						image.color = new Color (1, 1, 1, 1);
					}
				}
			}
		}
	}

	public void ChangeMenu()
	{
		Dropdown mode = gameModeDropdown.GetComponent<Dropdown> ();
		Dropdown score = targetScoreDropdown.GetComponent<Dropdown> ();

		// Mode 0 offers target scores 1 to 4, and any other mode offers point targets plus No
		// Limit.
		if (mode.value == 0) 
		{
			score.ClearOptions ();
			List<string> scoreTemp = new List<string> ();

			scoreTemp.Add ("1");
			scoreTemp.Add ("2");
			scoreTemp.Add ("3");
			scoreTemp.Add ("4");

			score.AddOptions (scoreTemp);
		}
		else 
		{
			score.ClearOptions ();
			List<string> scoreTemp = new List<string> ();

			scoreTemp.Add ("200");
			scoreTemp.Add ("500");
			scoreTemp.Add ("1000");
			scoreTemp.Add ("2000");
			scoreTemp.Add ("No Limit");

			score.AddOptions (scoreTemp);
		}
	}

	public void BeginGame()
	{
		int botValue = numBotsDropdown.GetComponent<Dropdown> ().value;
		int scoreValue;

		// Reads the caption text rather than the index: No Limit becomes 0, and any other caption
		// must parse as an integer.
		if (targetScoreDropdown.GetComponent<Dropdown> ().captionText.text == "No Limit")
			scoreValue = 0;
		else
			scoreValue = int.Parse (targetScoreDropdown.GetComponent<Dropdown> ().captionText.text);

		// Bots and time limit are passed as dropdown indices, not as option texts.
		int timeValue = timeLimitDropdown.GetComponent<Dropdown> ().value;
		sceneSwitchControl.GetComponent<SceneSwitchControl> ().SetSceneValues (botValue, scoreValue, timeValue);
		currentMenu = Menus.gameSetup;

		StartSceneLoad ();
	}

	public void DisplaySetupPanel()
	{
		panel.SetActive (true);
		currentMenu = Menus.playerLobby;
		GetComponent<ScrapperInteract> ().TurnOffInteract ();
	}

	public void StartSceneLoad()
	{
		StartCoroutine (AsynchronousLoad ("less-cube-filled-default"));
	}

	IEnumerator AsynchronousLoad(string scene)
	{
		yield return null;

		AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
		// While activation is held off, progress stops at 0.9, so dividing by 0.9 maps it onto 0
		// to 100%.
		ao.allowSceneActivation = false;

		while (!ao.isDone)
		{
			float progress = Mathf.Clamp01(ao.progress/.9f);
			print ("Loading progress: " + (progress*100) + "%");

			// Loading completed
			if (ao.progress == 0.9f)
			{
				// Once the load reaches that point, the indicators begin fading in, and any held
				// key lets the new scene activate.
				showStart = true;
				if (Input.anyKey) 
					ao.allowSceneActivation = true;	
			}
			yield return null;
		}
	}
}
