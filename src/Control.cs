/*
 * Runs the pause menu and freezes gameplay while it is open. Escape toggles `paused`, shows or
 * hides `pauseMenuCanvas`, and calls GamePause to stop or restore players, blocks, activated
 * panels and wrecking balls. While paused, Update dispatches on `currentMenuState`. In the base
 * menu, an arrow moves between buttons and Return clicks one through MenuHoverSelect. In the key
 * config menu, Return starts a wait in which OnGUI captures the next allowed key; Update then
 * writes that key into `keyBindings` and swaps it with any entry that already used it. Both menus
 * share `currentMenuItem`, and a held arrow key starts repeating after 0.4 s.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Control : MonoBehaviour
{



    /// <summary>
    /// Filled once in Start from objects tagged "Player"; GamePause walks this list to freeze or
    /// restore each player.
    /// </summary>
    private List<GameObject> playerList;
    private List<GameObject> blockList;
    public List<GameObject> baseMenuList;
    public List<GameObject> keyConfigMenuList;


    /// <summary>
    /// Shared scratch index used by several loops (Start, the key swap loop, ActivateSelected*), so
    /// each of those loops sets it back to 0 before it starts.
    /// </summary>
    private int listIterator;
    /// <summary>
    /// Index into whichever of `baseMenuList` or `keyConfigMenuList` is showing; both menus use
    /// this one field, so every menu switch must reset or set it.
    /// </summary>
    private int currentMenuItem;


    private bool paused;
    public GameObject pauseMenuCanvas;
    public List<GameObject> pauseMenus;



    /// <summary>
    /// Seconds an up or down arrow has been held; once it passes 0.4, `scrollBuffer` starts to
    /// grow, and each 0.1 s of buffer gives one extra menu step.
    /// </summary>
    private float scrollTimer;
    private float scrollBuffer;





    /// <summary>
    /// Parallel lists: `keyStrings[i]` maps to `humanStrings[i]` in `keyToHumanDictionary`, so
    /// `humanStrings` must be at least as long, and a repeated key string makes Dictionary.Add
    /// throw.
    /// </summary>
    public List<string> keyStrings;
    public List<string> humanStrings;
    /// <summary>
    /// Start appends one entry per `keyConfigMenuList` item in menu order, so index i is the
    /// binding shown on menu row i.
    /// </summary>
    public List<KeyCode> keyBindings;
    /// <summary>
    /// True from the Return press on a key config row until a new key has been captured and stored.
    /// </summary>
    private bool keyChangeWait;
    /// <summary>
    /// Keys that OnGUI never captures as a new binding.
    /// </summary>
    public List<KeyCode> reservedKeys;
    /// <summary>
    /// Last key captured by OnGUI, or KeyCode.None when nothing usable has arrived.
    /// </summary>
    private KeyCode inputKey;
    /// <summary>
    /// Set to 1 when a rebind starts, so the key event that started it is not taken as the new
    /// binding; OnGUI puts it back to 0 on the next key or mouse event without capturing that
    /// event.
    /// </summary>
    private int keyBuffer;



    /// <summary>
    /// Maps KeyCode names to display text; every lookup in this class falls back to the raw KeyCode
    /// name when there is no entry.
    /// </summary>
    Dictionary<string, string> keyToHumanDictionary = new Dictionary<string, string>();



    public List<GameObject> playerNames;
    public List<GameObject> playerScores;

    private List<GameObject> wreckingBallList;
    /// <summary>
    /// Filled only through AddActivatedPanels, so GamePause also freezes panels that are added
    /// after Start.
    /// </summary>
    private List<GameObject> activatedPanels;

    /// <summary>
    /// Starts as "joystickbutton0" and becomes "joystickbutton1" when B is pressed.
    /// </summary>
    public string currentButton;



    void Start()
    {
        currentButton = "joystickbutton0";

        activatedPanels = new List<GameObject>();

        // Each menu row's MenuHoverSelect supplies its starting key, so `keyBindings` lines up
        // with the menu by index.
        foreach(GameObject thisObject in keyConfigMenuList)
        {
            keyBindings.Add(thisObject.GetComponent<MenuHoverSelect>().keyBinding);
        }

        listIterator = 0;
        foreach(string thisString in keyStrings)
        {
            // Throws if `humanStrings` is shorter than `keyStrings`.
            keyToHumanDictionary.Add(thisString, humanStrings[listIterator]);
            listIterator++;
        }

        currentMenuState = MenuState.NotPaused;



        playerList = new List<GameObject>();
        blockList = new List<GameObject>();
        wreckingBallList = new List<GameObject>();

        // Tag searches see only objects that exist when Start runs; objects spawned later are not
        // paused unless they are added through AddActivatedPanels.
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            playerList.Add(player);
        }

        foreach (GameObject block in GameObject.FindGameObjectsWithTag("Block"))
        {
            blockList.Add(block);
        }

        foreach (GameObject ball in GameObject.FindGameObjectsWithTag("WreckingBall"))
        {
            wreckingBallList.Add(ball);
        }
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.B))
        {
            currentButton = "joystickbutton1";
        }


        //Holding arrow key for highlighted button
        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
        {
            // Hold repeat: for example, holding Down for 0.6 s gives about 0.2 s of buffer past
            // the 0.4 s delay, which is about two repeated steps in the menu code below.
            scrollTimer += Time.deltaTime;
            if (scrollTimer > 0.4f)
            {
                scrollBuffer += Time.deltaTime;
            }
        }

        if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow))
        {
            // Releasing either arrow clears both timers, so the next hold waits the full 0.4 s
            // again.
            scrollTimer = 0;
            scrollBuffer = 0;
        }

        ///////////////////////////////////////////////

        //Main Control Logic
        if (paused)
        {
            // Escape resumes from any submenu; the switch below then sees NotPaused and does
            // nothing this frame.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                paused = false;
                GamePause(false);
                pauseMenuCanvas.SetActive(false);
                currentMenuState = MenuState.NotPaused;

                print("UpdatePause");
                print(paused);
                print(currentMenuState);
            }


            //Submenu logics
            switch (currentMenuState)
            {
                case MenuState.BasePauseMenu:

                    //Change Select
                    if (Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        IncrementActiveBaseMenuItem(-1);
                    }
                    else if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        IncrementActiveBaseMenuItem(1);
                    }

                    //Click Button
                    if (Input.GetKeyDown(KeyCode.Return))
                    {
                        // The button gets its own index so it can tell which menu entry was
                        // pressed.
                        baseMenuList[currentMenuItem].GetComponent<MenuHoverSelect>().ClickButton(currentMenuItem);
                    }

                    //Key Hold
                    if (scrollBuffer >= 0.1f)
                    {
                        if (Input.GetKey(KeyCode.UpArrow))
                        {
                            IncrementActiveBaseMenuItem(-1);
                        }
                        else if (Input.GetKey(KeyCode.DownArrow))
                        {
                            IncrementActiveBaseMenuItem(1);
                        }
                        // Clearing the buffer means the next repeat needs another 0.1 s of
                        // holding.
                        scrollBuffer = 0;
                    }

                    break;
                case MenuState.KeyConfigMenu:
                    if (keyChangeWait)
                    {
                        // The `keyBuffer` check stops the Return press that opened the wait from
                        // being stored as the new binding.
                        if (inputKey != KeyCode.None && keyBuffer != 1)
                        {
                            listIterator = 0;
                            // Loops over a copy because `keyBindings` is assigned inside the loop,
                            // and changing a List while a foreach runs over it throws.
                            foreach (KeyCode thisKey in new List<KeyCode>(keyBindings))
                            {
                                if (thisKey == inputKey)
                                {
                                    //swap the bindings
                                    keyBindings[listIterator] = keyBindings[currentMenuItem];

                                    string returnString;
                                    if (keyToHumanDictionary.TryGetValue(keyBindings[currentMenuItem].ToString(), out returnString))
                                    {
                                        keyConfigMenuList[listIterator].GetComponent<MenuHoverSelect>().ChangeKey(returnString);
                                    }
                                    else
                                    {
                                        keyConfigMenuList[listIterator].GetComponent<MenuHoverSelect>().ChangeKey(keyBindings[currentMenuItem].ToString());
                                    }
                                    print(keyBindings[listIterator].ToString());


                                }

                                listIterator++;
                            }

                            string overriteString;
                            // The row's label shows the display name when there is one, otherwise
                            // the KeyCode name.
                            if (keyToHumanDictionary.TryGetValue(inputKey.ToString(), out overriteString))
                            {
                                keyConfigMenuList[currentMenuItem].GetComponent<MenuHoverSelect>().ChangeKey(overriteString);
                            }
                            else
                            {
                                keyConfigMenuList[currentMenuItem].GetComponent<MenuHoverSelect>().ChangeKey(inputKey.ToString());
                            }
                            // Written after the swap loop, so the loop still read the selected
                            // row's old key.
                            keyBindings[currentMenuItem] = inputKey;
                            keyChangeWait = false;
                        }


                    }

                    else
                    {
                        //Change Select
                        if (Input.GetKeyDown(KeyCode.UpArrow))
                        {
                            IncrementActiveKeyConfigMenuItem(-1);
                        }
                        else if (Input.GetKeyDown(KeyCode.DownArrow))
                        {
                            IncrementActiveKeyConfigMenuItem(1);
                        }

                        //Click Button
                        if (Input.GetKeyDown(KeyCode.Return))
                        {
                            print(keyConfigMenuList[currentMenuItem].name);

                            // Together with clearing `inputKey`, this makes the wait ignore
                            // everything until OnGUI sees a fresh, allowed key.
                            keyBuffer = 1;

                            keyChangeWait = true;


                            inputKey = KeyCode.None;

                            

                        }

                        //Key Hold
                        if (scrollBuffer >= 0.1f)
                        {
                            if (Input.GetKey(KeyCode.UpArrow))
                            {
                                IncrementActiveKeyConfigMenuItem(-1);
                            }
                            else if (Input.GetKey(KeyCode.DownArrow))
                            {
                                IncrementActiveKeyConfigMenuItem(1);
                            }
                            scrollBuffer = 0;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Pausing hides every submenu panel, then shows only the base menu and selects its
                // first button.
                paused = true;
                GamePause(true);
                pauseMenuCanvas.SetActive(true);

                //initialize the base menu
                foreach(GameObject thisPanel in pauseMenus)
                {
                    thisPanel.SetActive(false);
                }

                // `pauseMenus` is indexed by MenuState value, so element 0 must be the base menu
                // panel and element 1 the key config panel.
                pauseMenus[0].SetActive(true);
                currentMenuState = MenuState.BasePauseMenu;
                // Turns on the arrow of the first button only, and sets `currentMenuItem` to 0.
                ActivateSelectedBaseObject(baseMenuList[0]);

                print("UpdatePause");
                print(paused);
                print(currentMenuState);
            }
        }
    }

    /// <summary>
    /// NotPaused is -1, so BasePauseMenu is 0 and KeyConfigMenu is 1; ChangeMenu uses these values
    /// directly as `pauseMenus` indexes.
    /// </summary>
    private enum MenuState { NotPaused = -1, BasePauseMenu, KeyConfigMenu};
    private MenuState currentMenuState;


    /// <summary>
    /// Moves the highlight with wrap-around: with 4 rows, -1 from row 0 gives row 3, and +1 from
    /// row 3 gives row 0.
    /// </summary>
    public void IncrementActiveKeyConfigMenuItem(int input) //Key Config Control
    {

        keyConfigMenuList[currentMenuItem].GetComponent<MenuHoverSelect>().ActivateHighlight(false);

        currentMenuItem += input;
        if (currentMenuItem < 0)
        {
            currentMenuItem = keyConfigMenuList.Count - 1;
        }
        else if (currentMenuItem >= keyConfigMenuList.Count)
        {
            currentMenuItem = 0;
        }

        keyConfigMenuList[currentMenuItem].GetComponent<MenuHoverSelect>().ActivateHighlight(true);
    }

    /// <summary>
    /// Same wrap-around as the key config version, but it moves the arrow marker instead of the
    /// highlight.
    /// </summary>
    public void IncrementActiveBaseMenuItem(int input) //Selects the above or below button
    {
        baseMenuList[currentMenuItem].GetComponent<MenuHoverSelect>().ActivateArrow(false);

        currentMenuItem += input;
        if (currentMenuItem < 0)
        {
            currentMenuItem = baseMenuList.Count - 1;
        }
        else if (currentMenuItem >= baseMenuList.Count)
        {
            currentMenuItem = 0;
        }

        baseMenuList[currentMenuItem].GetComponent<MenuHoverSelect>().ActivateArrow(true);
    }

    /// <summary>
    /// `input` true freezes and false restores. A player is handled as human when a PlayerScript is
    /// in its hierarchy, and as AI when a PlayerScript_AI is; each branch toggles that player's
    /// scripts, gravity, UI and camera, then its rigidbodies.
    /// </summary>
    public void GamePause(bool input) //Freezes all components that need to be frozen
    {
        //iterate through player objects and freeze them
        foreach (GameObject player in playerList)
        {
            if(player.GetComponentsInChildren<PlayerScript>().Length > 0)
            {
                player.GetComponent<Animator>().enabled = !input;
                player.GetComponent<PlayerScript>().enabled = !input;
                player.GetComponent<playerMovementt>().enabled = !input;
                if (!input)
                {
                    // On resume, movement is put back into controller mode.
                    player.GetComponent<playerMovementt>().SwitchModes(playerMovementt.CurrentMode.controller);
                }
                player.GetComponent<FlagInteract>().enabled = !input;
                // `paused` is also set here, but only for players that match one of the two
                // branches.
                paused = input;

                foreach (UIArrange thisUI in player.GetComponentsInChildren<UIArrange>())
                {
                    thisUI.enabled = !input;
                }

                foreach (CameraRotation thisCamera in player.GetComponentsInChildren<CameraRotation>())
                {
                    thisCamera.enabled = !input;
                }

                foreach (ArtificialGravity thisGravity in player.GetComponentsInChildren<ArtificialGravity>())
                {
                    thisGravity.gravityOn = !input;
                }

                // The order is mirrored: pausing calls RigidbodyPause.Pause before FreezeAll, and
                // resuming loosens the constraints to FreezeRotation before Pause(false).
                if (input)
                {
                    //Freeze the rigid bodies
                    foreach (RigidbodyPause thisRigid in player.GetComponentsInChildren<RigidbodyPause>())
                    {
                        thisRigid.Pause(input);
                    }

                    player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                }
                else
                {
                    player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                    //Freeze the rigid bodies
                    foreach (RigidbodyPause thisRigid in player.GetComponentsInChildren<RigidbodyPause>())
                    {
                        thisRigid.Pause(input);
                    }
                }
            }

            if (player.GetComponentsInChildren<PlayerScript_AI>().Length > 0)
            {

                player.GetComponent<Animator>().enabled = !input;
                player.GetComponent<JumpFinding>().enabled = !input;
                player.GetComponent<PlayerScript_AI>().enabled = !input;
                player.GetComponent<AIMovement>().enabled = !input;
                if (!input)
                {
                    player.GetComponent<AIMovement>().SwitchModes(AIMovement.CurrentMode.controller);
                }
                
                player.GetComponent<FlagInteract>().enabled = !input;
                paused = input;

                foreach (UIArrange thisUI in player.GetComponentsInChildren<UIArrange>())
                {
                    thisUI.enabled = !input;
                }

                foreach (CameraRotation thisCamera in player.GetComponentsInChildren<CameraRotation>())
                {
                    thisCamera.enabled = !input;
                }

                foreach (ArtificialGravity thisGravity in player.GetComponentsInChildren<ArtificialGravity>())
                {
                    thisGravity.gravityOn = !input;
                }

                if (input)
                {
                    //Freeze the rigid bodies
                    foreach (RigidbodyPause thisRigid in player.GetComponentsInChildren<RigidbodyPause>())
                    {
                        thisRigid.Pause(input);
                    }

                    player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                }
                else
                {
                    player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                    //Freeze the rigid bodies
                    foreach (RigidbodyPause thisRigid in player.GetComponentsInChildren<RigidbodyPause>())
                    {
                        thisRigid.Pause(input);
                    }
                }
            }
        }

        //iterate through block objects and freeze them
        foreach (GameObject blocks in blockList)
        {
            blocks.GetComponent<BlueFade>().enabled = !input;
            blocks.GetComponent<ArtificialGravity>().enabled = !input;
            // Only some blocks carry a TreasureTroveToken, so it is checked before its `paused`
            // flag is set.
            if (blocks.GetComponents<TreasureTroveToken>().Length > 0)
            {
                blocks.GetComponent<TreasureTroveToken>().paused = input;
            }

            if (input)
            {
                blocks.GetComponent<RigidbodyPause>().Pause(input);
                blocks.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            }
            else
            {
                blocks.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                blocks.GetComponent<RigidbodyPause>().Pause(input);
            }
        }

        // Activated panels are frozen like blocks, without the token check.
        foreach (GameObject blocks in activatedPanels)
        {
            blocks.GetComponent<BlueFade>().enabled = !input;
            blocks.GetComponent<ArtificialGravity>().enabled = !input;

            if (input)
            {
                blocks.GetComponent<RigidbodyPause>().Pause(input);
                blocks.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            }
            else
            {
                blocks.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                blocks.GetComponent<RigidbodyPause>().Pause(input);
            }
        }

        //iterate through wreckingball objects and freeze them
        foreach (GameObject block in wreckingBallList)
        {
            block.GetComponent<BlueFade>().enabled = !input;
            block.GetComponent<ArtificialGravity>().enabled = !input;

            if (input)
            {
                block.GetComponent<RigidbodyPause>().Pause(input);
                block.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            }
            else
            {
                // Wrecking balls resume with no constraints, so they can rotate again, unlike
                // blocks and players, which keep FreezeRotation.
                block.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                block.GetComponent<RigidbodyPause>().Pause(input);
            }
        }
    }

    /// <summary>
    /// Shows the arrow only on `active` and sets `currentMenuItem` to its index; if `active` is not
    /// in the list, every arrow is turned off and `currentMenuItem` stays as it was.
    /// </summary>
    public void ActivateSelectedBaseObject(GameObject active)
    {
        listIterator = 0;
        foreach(GameObject thisObject in baseMenuList)
        {
            if(thisObject == active)
            {
                thisObject.GetComponent<MenuHoverSelect>().ActivateArrow(true);
                currentMenuItem = listIterator;
            }
            else
            {
                thisObject.GetComponent<MenuHoverSelect>().ActivateArrow(false);
            }
            listIterator++;
        }
    }

    /// <summary>
    /// Finds `active` by reference in `keyConfigMenuList`, shows its arrow, hides the others, and
    /// stores its index.
    /// </summary>
    public void ActivateSelectedKeyConfigObject(GameObject active)
    {
        listIterator = 0;
        foreach(GameObject thisObject in keyConfigMenuList)
        {
            if(thisObject == active)
            {
                thisObject.GetComponent<MenuHoverSelect>().ActivateArrow(true);
                currentMenuItem = listIterator;
            }
            else
            {
                thisObject.GetComponent<MenuHoverSelect>().ActivateArrow(false);
            }
            listIterator++;
        }
    }

    /// <summary>
    /// `input` must be a MenuState name such as "KeyConfigMenu", or Enum.Parse throws. Call it only
    /// while paused: NotPaused would index `pauseMenus` at -1.
    /// </summary>
    public void ChangeMenu(string input) //Change the current pause menu state/type
    {
        pauseMenus[(int)(currentMenuState)].SetActive(false);
        currentMenuState = (MenuState)System.Enum.Parse(typeof(MenuState), input);
        print((int)currentMenuState);
        pauseMenus[(int)(currentMenuState)].SetActive(true);
        // The new menu always opens on its first row.
        currentMenuItem = 0;

        switch (currentMenuState)
        {
            case MenuState.BasePauseMenu:
                baseMenuList[0].GetComponent<MenuHoverSelect>().ActivateArrow(true);
                break;
            case MenuState.KeyConfigMenu:
                keyConfigMenuList[0].GetComponent<MenuHoverSelect>().ActivateHighlight(true);
                break;
            default:
                break;
        }
        print(currentMenuState.ToString());
    }

    /// <summary>
    /// Returns the display name for a KeyCode name, or `input` itself when there is none; for
    /// example, a name with no entry comes back unchanged.
    /// </summary>
    public string GetKeyString(string input) //This is a public key Lookup for user inputs
    {
        string returnString;
        if(keyToHumanDictionary.TryGetValue(input, out returnString))
        {
            return returnString;
        }
        else
        {
            return input;
        }
    }

    /// <summary>
    /// Same lookup and fallback as GetKeyString.
    /// </summary>
    public string keyToHumanDictionaryLookUp(string input)
    {
        string returnString;
        if (keyToHumanDictionary.TryGetValue(input, out returnString))
        {
            return returnString;
        }
        else
        {
            return input;
        }
    }

    /// <summary>
    /// OnGUI can run several times per frame, once for each event, so `inputKey` holds the most
    /// recent key or mouse event seen before Update reads it.
    /// </summary>
    void OnGUI()
    {
        Event e = Event.current;

        bool exceptionCheck = true;
        if (e.isKey || e.isMouse)
        {
            foreach (KeyCode thisKey in reservedKeys)
            {
                // A reserved key sends the event to the else branch, which clears both `inputKey`
                // and `keyBuffer`.
                if (e.keyCode == thisKey)
                {
                    exceptionCheck = false;
                }
            }

            if (exceptionCheck && keyBuffer == 0)
            {
                // For mouse events, `e.keyCode` is KeyCode.None, so Update ignores them.
                inputKey = e.keyCode;
            }
            else
            {
                keyBuffer = 0;
                inputKey = KeyCode.None;
            }
        }
    }

    public void SetPlayerMenuName(int index, string name)
    {
        // `index` must be a valid position in `playerNames`, and that object needs a Text
        // component.
        playerNames[index].GetComponent<Text>().text = name;
    }

    public void SetPlayerMenuScore(int index, int score)
    {
        // Concatenation with "" turns the int into its decimal text.
        playerScores[index].GetComponent<Text>().text = "" + score;
    }

    /// <summary>
    /// No duplicate check, so a panel added twice is frozen and restored twice.
    /// </summary>
    public void AddActivatedPanels(GameObject input)
    {
        activatedPanels.Add(input);
    }
}
