/*
 * Runs one match from setup to the victory sequence. Start shuffles the name list, gathers each
 * tagged player carrying a human or AI player script, spawns a goal for it at the same index,
 * places it, and reads an optional score target and time limit. Update steps a three-stage
 * machine: a paused countdown, play with an optional clock, and an ending with its own sub-steps
 * that fade the screen, line players up, type a message, show the winner and throw a wrecking
 * ball. ScoreWin or TimeUp enters the ending; goalList, playerList and playerScores share indices
 * throughout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour {
    /// <summary>
    /// Top-level match state read by Update; ScoreWin and TimeUp are the only ways into Ending.
    /// </summary>
    private enum GameStage { Countdown, Playing, Ending };

    /// <summary>
    /// Sub-steps of the Ending stage, run in declaration order; ThrowBall has no case in Update, so
    /// nothing further happens once it is reached.
    /// </summary>
    private enum VictoryStage { WinPause, FadeOut, FadePause, FadeIn, Pan, TextFadeIn, TextIncrement, TextFadeOut, Wait, DisplayWinner, WinnerWait, ThrowBall };

    public bool sceneSwitch;
    public GameObject wreckingBallExemplar;
    private GameObject wreckingBall;
    public string winnerDisplayMessage;
    public GameObject winnerDisplayPanel, winnerDisplayText, victoryScreenCamera, countdownDisplay, blackoutPanel;
    /// <summary>
    /// Sprite shown on the countdown display before the countdown, restored when it reaches zero.
    /// </summary>
    private Sprite defaultSprite;
    public Sprite winnerSprite;
    public List<Sprite> countdownSprites;
    /// <summary>
    /// Index i in playerList, goalList and playerScores refers to the same player, since Start
    /// appends to all three together.
    /// </summary>
    public List<GameObject> playerList, goalList;
    public List<string> nameList;
    /// <summary>
    /// placeholderNameList is a scratch copy emptied while shuffling; randomNameList holds the
    /// shuffled names, consumed from the front by AI players.
    /// </summary>
    private List<string> placeholderNameList, randomNameList;
    private int dummyInt;
    private GameObject dummyObject;
    private Vector3 spawnPosition;
    /// <summary>
    /// The spawn lists are indexed by the order players are accepted in Start, so each needs at
    /// least one entry per player.
    /// </summary>
    public List<Vector3> goalPositions;
    public List<Vector3> goalRotations;
    public List<Vector3> playerStartPositions;
    public List<Vector3> playerStartRotations;
    public List<int> playerScores;
    private SceneSwitchControl sceneSwitchController;
    private int spawnIterator;
    public Vector3 victoryScreenPlacementPoint;
    /// <summary>
    /// Score that ends the match; zero or less disables score wins.
    /// </summary>
    public int targetScore;
    /// <summary>
    /// Clock length in seconds; it stays zero unless Start reads a positive time limit, and while
    /// zero the Playing stage does not count down.
    /// </summary>
    private int startingTimer;
    /// <summary>
    /// Shared counter: seconds left while playing, then reused as elapsed time, alpha or delay by
    /// each victory step.
    /// </summary>
    public float timer;
    public Vector3 targetPosition;
    private int winningPlayer;
    private GameStage currentStage;
    /// <summary>
    /// Reused index: player slot during victory placement and fading, and character count while
    /// typing the message.
    /// </summary>
    private int iterator;
    public GameObject goalExemplar;
    private float countdownTimer;
    private VictoryStage currentVictoryStage;
    private GameObject winnerPlayer;
    /// <summary>
    /// Targets for the DisplayWinner step, set once when Wait ends.
    /// </summary>
    private Vector3 winnerPlayerPosition, displayWinnerPlacementPoint;   
    public GameObject wreckingBarrier;
    /// <summary>
    /// Digit sprites indexed by value, so numbers[d] must show digit d for d from 0 to 9.
    /// </summary>
    public List<Sprite> numbers;
    /// <summary>
    /// Clock slots: 0 is seconds ones, 1 seconds tens, 2 minutes ones, 3 minutes tens.
    /// </summary>
    public List<GameObject> timerDigits;
    public int seconds, minutes;
    
    //Grab playerCount number of random names from the list of names.

    private void Start () {
        Cursor.lockState = CursorLockMode.Locked;
        GetComponent<Control>().GamePause(true);
        // Captured before anything changes the display so it can be restored after the countdown.
        defaultSprite = countdownDisplay.GetComponent<Image>().sprite;
        playerScores = new List<int>();
        goalList = new List<GameObject>();
        spawnPosition = new Vector3(0, -92, 0);
        playerList = new List<GameObject>();
        placeholderNameList = new List<string>();
        wreckingBarrier.SetActive(false);
        // Shuffles by repeatedly drawing a random remaining name and moving it across until none
        // are left, so randomNameList holds every name in random order while nameList itself is
        // untouched.
        foreach (string name in nameList) {
            placeholderNameList.Add(name);   
        }
        randomNameList = new List<string>();
        while (placeholderNameList.Count > 0) {
            dummyInt = Random.Range(0, placeholderNameList.Count);
            randomNameList.Add(placeholderNameList[dummyInt]);
            placeholderNameList.RemoveAt(dummyInt);
        }
        spawnIterator = 0;
        // Only tagged objects with a human or AI player script count; the order they are found
        // here sets every shared index and the spawn entry each one uses.
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) {
            if (player.GetComponents<PlayerScript>().Length > 0 || player.GetComponents<PlayerScript_AI>().Length > 0) {
                playerList.Add(player);
                playerScores.Add(0);
                goalList.Add(Instantiate(goalExemplar, goalPositions[spawnIterator], Quaternion.Euler(goalRotations[spawnIterator])));
                // Appends the 1-based player count to the goal's name, so the first goal gets
                // suffix 1.
                goalList[goalList.Count - 1].name += goalList.Count;
                player.transform.position = playerStartPositions[spawnIterator];
                player.transform.rotation = Quaternion.Euler(playerStartRotations[spawnIterator]);
                print(player.transform.rotation.eulerAngles);
                // AI branch: the front shuffled name goes to the player, its goal nametag and its
                // menu slot, then is removed, so there must be at least as many names as AI
                // players.
                if (player.GetComponentsInChildren<PlayerScript_AI>().Length > 0) {
                    player.GetComponent<AIMovement>().targetRotationX = player.transform.rotation;
                    player.GetComponent<PlayerInfo>().name = randomNameList[0];
                    player.GetComponentInChildren<IndicatorGlyphCreation>().CreateDictionary();
                    player.GetComponentInChildren<IndicatorGlyphCreation>().SetNametag(randomNameList[0]);
                    // The AI's JumpFinding gets the goal spawned for this same player slot.
                    player.GetComponent<JumpFinding>().goal = goalList[goalList.Count - 1];
                    goalList[goalList.Count - 1].GetComponentInChildren<IndicatorGlyphCreation>().CreateDictionary();
                    goalList[goalList.Count - 1].GetComponentInChildren<IndicatorGlyphCreation>().SetNametag(randomNameList[0]);
                    goalList[goalList.Count - 1].GetComponentInChildren<IndicatorGlyphCreation>().NormalizeNametag();
                    GetComponent<Control>().SetPlayerMenuName(playerList.Count - 1, randomNameList[0]);
                    randomNameList.RemoveAt(0);
                    // Gravity points opposite the player's up vector after the start rotation
                    // above is applied, so this must come after that rotation.
                    player.GetComponent<AIMovement>().gravity = -player.transform.up;
                    player.GetComponent<JumpFinding>().InstantiateBlockList();
                    player.GetComponentInChildren<Flag_Face_Indicator>().FindCameraMain();
                
                } else {
                    // Human branch: uses a fixed nametag text instead of a shuffled name and does
                    // not consume randomNameList.
                    player.GetComponent<playerMovementt>().targetRotationX = player.transform.rotation;
                    player.GetComponent<playerMovementt>().gravity = -player.transform.up;
                    player.GetComponent<playerMovementt>().targetRotationX = player.transform.rotation;
                    player.GetComponentInChildren<IndicatorGlyphCreation>().CreateDictionary();
                    player.GetComponentInChildren<IndicatorGlyphCreation>().SetNametag("Buggy Darwin");
                    dummyObject = goalList[goalList.Count - 1];
                    dummyObject.GetComponentInChildren<IndicatorGlyphCreation>().CreateDictionary();
                    dummyObject.GetComponentInChildren<IndicatorGlyphCreation>().SetNametag("Buggy Darwin");
                    dummyObject.GetComponentInChildren<IndicatorGlyphCreation>().NormalizeNametag();
                    // Moves on to the nametag object itself and zeroes its local x, keeping its y
                    // and z.
                    dummyObject = dummyObject.GetComponentInChildren<IndicatorGlyphCreation>().gameObject /*Nametag*/;
                    dummyObject.transform.localPosition = new Vector3(0, dummyObject.transform.localPosition.y, dummyObject.transform.localPosition.z);
                    GetComponent<Control>().SetPlayerMenuName(playerList.Count - 1, "Buggy Darwin");
                }
                spawnIterator += 1;
                spawnPosition += new Vector3(0, 0, 5);
            }
        }
        // Settings carried from a tagged container are optional: without one, targetScore keeps
        // its inspector value and no clock runs.
        if (sceneSwitch) {
            sceneSwitchController = GameObject.FindGameObjectWithTag("SceneInputContainer")?.GetComponent<SceneSwitchControl>();
            if (sceneSwitchController != null) {
                sceneSwitchController.used = true;
                // Only positive values override, so a container value of 0 keeps the scene's
                // default target.
                if (sceneSwitchController.targetScore > 0) {
                    targetScore = sceneSwitchController.targetScore;
                }
                if (sceneSwitchController.timeLimit > 0) {
                    //Enable timer, set to time limit

                    startingTimer = sceneSwitchController.timeLimit*60;
                    timer = startingTimer;

                    minutes = (int)timer / 60;
                    seconds = (int)timer % 60;

                    // Under ten, the tens slot shows 0 and the ones slot the value; otherwise the
                    // value is split with % 10 and / 10.
                    if (seconds < 10) {
                        timerDigits[1].GetComponent<Image>().sprite = numbers[0];
                        timerDigits[0].GetComponent<Image>().sprite = numbers[seconds];
                    } else {
                        timerDigits[0].GetComponent<Image>().sprite = numbers[seconds % 10];
                        seconds = seconds / 10;
                        timerDigits[1].GetComponent<Image>().sprite = numbers[seconds];
                    }


                    if (minutes < 10) {
                        timerDigits[3].GetComponent<Image>().sprite = numbers[0];
                        timerDigits[2].GetComponent<Image>().sprite = numbers[minutes];
                    } else {
                        timerDigits[2].GetComponent<Image>().sprite = numbers[minutes % 10];
                        minutes = minutes / 10;
                        timerDigits[3].GetComponent<Image>().sprite = numbers[minutes];
                    }
                }
                else {
                    // No time limit: the clock digits are hidden.
                    foreach (GameObject g in timerDigits) {
                        g.SetActive(false);
                    }
                }
            }
        } 
        // The game stays paused through the countdown; Update unpauses it when countdownTimer
        // drops below zero.
        GetComponent<Control>().GamePause(true);
        currentStage = GameStage.Countdown;
        // Six seconds: (int)countdownTimer runs from 5 down to 0, so countdownSprites needs at
        // least six entries.
        countdownTimer = 6;
    }

    private void Update() {
        switch (currentStage) {
            case GameStage.Countdown:
                countdownTimer -= Time.deltaTime;
                if(countdownTimer >= 0){
                    // At 3.4 seconds left this shows countdownSprites[3].
                    countdownDisplay.GetComponent<Image>().sprite = countdownSprites[((int)countdownTimer)];
                } else {
                    countdownDisplay.GetComponent<Image>().sprite = defaultSprite;
                    // Unpauses and starts each AI with JumpFinding, once, on the frame the
                    // countdown goes negative.
                    GetComponent<Control>().GamePause(false);
                    foreach (GameObject player in playerList) {
                        if (player.GetComponentsInChildren<JumpFinding>().Length > 0) {
                            player.GetComponentInChildren<JumpFinding>().StartAI(true);
                        }
                    }
                    currentStage = GameStage.Playing;
                }
            break;
            case GameStage.Playing:
                // The clock runs only when Start set a positive time limit.
                if (startingTimer > 0) {
                    timer -= Time.deltaTime;
                    if (timer <= 0) {
                        timerDigits[0].GetComponent<Image>().sprite = numbers[0];
                        timerDigits[1].GetComponent<Image>().sprite = numbers[0];
                        timerDigits[2].GetComponent<Image>().sprite = numbers[0];
                        timerDigits[3].GetComponent<Image>().sprite = numbers[0];
                        // TimeUp switches to Ending, so this branch runs once; timer is left at or
                        // below zero and WinPause counts up from there.
                        TimeUp();
                    } else {
                        // Adding one rounds the shown time up: at 179.4 s this gives 180, shown as
                        // 03:00, and 02:59 appears only once timer drops below 179.
                        minutes = (int)(timer + 1) / 60;
                        seconds = (int)(timer + 1) % 60;


                        if (seconds < 10) {
                            timerDigits[1].GetComponent<Image>().sprite = numbers[0];
                            timerDigits[0].GetComponent<Image>().sprite = numbers[seconds];
                        } else {
                            timerDigits[0].GetComponent<Image>().sprite = numbers[seconds % 10];
                            seconds = seconds / 10;
                            timerDigits[1].GetComponent<Image>().sprite = numbers[seconds];
                        }


                        if (minutes < 10) {
                            timerDigits[3].GetComponent<Image>().sprite = numbers[0];
                            timerDigits[2].GetComponent<Image>().sprite = numbers[minutes];
                        } else {
                            timerDigits[2].GetComponent<Image>().sprite = numbers[minutes % 10];
                            minutes = minutes / 10;
                            timerDigits[3].GetComponent<Image>().sprite = numbers[minutes];
                        }
                    }
                } 
            break;
            case GameStage.Ending:
                switch (currentVictoryStage) {
                    // Two-second hold after the win, with play paused.
                    case VictoryStage.WinPause:
                        timer += Time.deltaTime;
                        if (timer >= 2) {
                            timer = 0;
                            currentVictoryStage = VictoryStage.FadeOut;
                        }
                    break;
                    case VictoryStage.FadeOut:
                        // The halved step makes the fade to black take two seconds; timer doubles
                        // as the panel's alpha.
                        timer += Time.deltaTime / 2;
                        if (timer >= 1) {
                            foreach (GameObject g in timerDigits) {
                                g.SetActive(false);
                            }
                            // Sets full black exactly, since timer can overshoot 1.
                            blackoutPanel.GetComponent<Image>().color = new Color(0, 0, 0, 1);
                            timer = 0;
                            currentVictoryStage = VictoryStage.FadePause;

                        } else {
                            blackoutPanel.GetComponent<Image>().color = new Color(0, 0, 0, timer);
                        }
                        break;
                    case VictoryStage.FadePause:
                        timer += Time.deltaTime;
                        if (timer >= 1) {
                            timer = 1;
                            currentVictoryStage = VictoryStage.FadeIn;
                            // With the screen black, raises the victory camera's depth so it draws
                            // over the game view, then stages the players.
                            victoryScreenCamera.GetComponent<Camera>().depth = 1;
                            // Hides the countdown display, which by now shows winnerSprite.
                            countdownDisplay.SetActive(false);
                            //Set players positions, rotations
                            iterator = 0;
                            foreach (GameObject g in playerList) {
                                
                                if (g.GetComponentsInChildren<Flag_Face_Indicator>().Length > 0) {
                                    g.GetComponentInChildren<Flag_Face_Indicator>().enabled = false;
                                    g.GetComponentInChildren<Flag_Face_Indicator>().gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                                    g.GetComponentInChildren<Flag_Face_Indicator>().gameObject.transform.localScale = new Vector3(0.025f, 0.025f, 0.025f);
                                    g.GetComponentInChildren<Flag_Face_Indicator>().gameObject.transform.localPosition = Vector3.zero;
                                }

                                if (g.GetComponentsInChildren<TestAICameraSmooth>().Length > 0) {
                                    g.GetComponentInChildren<TestAICameraSmooth>().enabled = false;
                                    g.GetComponentInChildren<Camera>().gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
                                }
                                // Players switch from their own ArtificialGravity to Unity
                                // gravity, so they fall normally on the victory set.
                                foreach (Rigidbody r in g.GetComponentsInChildren<Rigidbody>()) {
                                    r.useGravity = true;
                                }

                                foreach(ArtificialGravity ag in g.GetComponentsInChildren<ArtificialGravity>()) {
                                    ag.enabled = false;
                                }
                                // Spreads players over 12 units of x from the placement point,
                                // each at the centre of an equal slot. With 2 players the offsets
                                // are 3 and 9; with 4 they are 1.5, 4.5, 7.5 and 10.5.
                                g.transform.position = victoryScreenPlacementPoint + new Vector3(6f / playerList.Count, 0, 0) + new Vector3(12f * iterator / playerList.Count, 0, 0);
                                g.transform.rotation = Quaternion.Euler(0, 180, 0);
                                iterator ++;  
                            }

                        } 
                    break;
                    case VictoryStage.FadeIn:
                        // Fades back in over two seconds, alpha from 1 to 0, while the camera
                        // eases toward targetPosition.
                        timer -= Time.deltaTime / 2;
                        // Lerping by deltaTime closes a fraction of the remaining gap each frame,
                        // so the camera slows as it nears and never lands exactly; Pan therefore
                        // stops within 1 unit.
                        victoryScreenCamera.transform.position = Vector3.Lerp(victoryScreenCamera.transform.position, targetPosition, Time.deltaTime);
                        if (timer <= 0) {
                            timer = 0;
                            currentVictoryStage = VictoryStage.Pan;
                        }
                        blackoutPanel.GetComponent<Image>().color = new Color(0, 0, 0, timer);
                        break;
                    case VictoryStage.Pan:
                        victoryScreenCamera.transform.position = Vector3.Lerp(victoryScreenCamera.transform.position, targetPosition, Time.deltaTime);
                        if ((victoryScreenCamera.transform.position - targetPosition).magnitude <= 1) {
                            timer = 0;
                            currentVictoryStage = VictoryStage.TextFadeIn;
                        } 
                    break;
                    case VictoryStage.TextFadeIn:
                        // The winner panel fades in over one second.
                        timer += Time.deltaTime;
                        if (timer >= 1) {
                            winnerDisplayPanel.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                            timer = 0;
                            currentVictoryStage = VictoryStage.TextIncrement;
                            iterator = 0;
                        } else {
                            winnerDisplayPanel.GetComponent<Image>().color = new Color(1, 1, 1, timer);
                        }

                    break;
                    case VictoryStage.TextIncrement:
                        timer += Time.deltaTime;
                        // Reveals one more character every 0.1 s. After the last, waits until 1.25
                        // s have passed since it, then gives TextFadeOut a starting alpha of 1. A
                        // 10-character message types in about 1 s; an empty one goes straight to
                        // the wait.
                        if (timer >= 0.1f) {
                            if (iterator >= winnerDisplayMessage.Length) {
                                if (timer >= 1.25f) {
                                    currentVictoryStage = VictoryStage.TextFadeOut;
                                    timer = 1;
                                }
                            } else {
                                iterator += 1;
                                winnerDisplayText.GetComponent<Text>().text = winnerDisplayMessage.Substring(0, iterator);
                                timer = 0;
                            }
                        }
                        break;
                    case VictoryStage.TextFadeOut:
                        // Text alpha falls from 1 to 0 over one second; DominoControl on every
                        // player is enabled on each frame of the fade.
                        timer -= Time.deltaTime;
                        if (timer <= 0) {
                            timer = 0;
                            winnerDisplayText.GetComponent<Text>().color = new Color(0, 0, 0, 0);
                            currentVictoryStage = VictoryStage.Wait;
                        } else {
                            winnerDisplayText.GetComponent<Text>().color = new Color(0, 0, 0, timer);
                            foreach (GameObject g in playerList) {
                                foreach (DominoControl d in g.GetComponentsInChildren<DominoControl>()) {
                                    d.enabled = true;
                                }
                            }
                        }
                        break;
                    case VictoryStage.Wait:
                        timer += Time.deltaTime;
                        if (timer >= 1) {
                            // winningPlayer indexes playerList and was set by ScoreWin or TimeUp.
                            winnerPlayer = playerList[winningPlayer];
                            winnerDisplayText.GetComponent<Text>().text = winnerPlayer.GetComponent<PlayerInfo>().name;
                            winnerDisplayText.GetComponent<Text>().color = new Color(0, 0, 0, 1);
                            currentVictoryStage = VictoryStage.DisplayWinner;
                            // Winner and camera both aim 15 units toward -z from where they are
                            // now; since both lerp with the same factor toward equally offset
                            // targets, the gap between them stays the same.
                            winnerPlayerPosition = winnerPlayer.transform.position + new Vector3(0, 0, -15);
                            displayWinnerPlacementPoint = victoryScreenCamera.transform.position + new Vector3(0, 0, -15);
                        }
                        break;
                    case VictoryStage.DisplayWinner:
                        winnerPlayer.transform.position = Vector3.Lerp(winnerPlayer.transform.position, winnerPlayerPosition, Time.deltaTime);
                        victoryScreenCamera.transform.position = Vector3.Lerp(victoryScreenCamera.transform.position, displayWinnerPlacementPoint, Time.deltaTime);
                        // Finishing depends only on the camera; the winner, moving in step, ends
                        // at about the same moment.
                        if ((victoryScreenCamera.transform.position - displayWinnerPlacementPoint).magnitude < 1) {
                            currentVictoryStage = VictoryStage.WinnerWait;
                            timer = 1;
                        }
                        break;
                    case VictoryStage.WinnerWait:
                        // Non-winning players' sprites fade from alpha 1 to 0 over one second;
                        // iterator follows playerList order to skip the winner.
                        timer -= Time.deltaTime;
                        iterator = 0;
                        foreach (GameObject g in playerList) {
                            if (iterator != winningPlayer) {
                                foreach (SpriteRenderer s in g.GetComponentsInChildren<SpriteRenderer>()) {
                                    s.color = new Color(1, 1, 1, timer);
                                }
                            }
                            iterator += 1;
                        }
                        if (timer <= 0) {
                            // Once faded, enables the barrier and spawns the wrecking ball at a
                            // fixed point, under Unity gravity instead of ArtificialGravity.
                            wreckingBarrier.SetActive(true);
                            currentVictoryStage = VictoryStage.ThrowBall;
                            wreckingBall = Instantiate(wreckingBallExemplar);
                            wreckingBall.transform.position = new Vector3(280, -92, 70);
                            wreckingBall.GetComponent<ArtificialGravity>().enabled = false;
                            wreckingBall.GetComponent<WreckingBall>().destroy = true;
                            wreckingBall.GetComponent<Rigidbody>().useGravity = true;
                            // Acceleration mode ignores mass; the push is applied on this one
                            // frame only, along the camera's negative right vector.
                            wreckingBall.GetComponent<Rigidbody>().AddForce(-victoryScreenCamera.transform.right*1000, ForceMode.Acceleration);
                        }
                    break;
                }
            break;
        }
    }

    /// <summary>
    /// Maps a goal back to its player slot by reference in goalList, updates the menu and
    /// playerScores, and ends the match once a positive targetScore is reached. A scorer not in
    /// goalList changes nothing.
    /// </summary>
    public void SetPlayerMenuScore(GameObject scorer, int score) {
        int index = 0;
        foreach (GameObject goal in goalList) {       
            if (scorer == goal) {
                GetComponent<Control>().SetPlayerMenuScore(index, score);
                playerScores[index] = score;
                if (targetScore > 0 && score >= targetScore) {
                    ScoreWin(index);
                }
            }
            index += 1;
        }
    }

    /// <summary>
    /// Enters the victory sequence for a playerList index: pauses the game, swaps the countdown
    /// display to winnerSprite at 125 by 48, and restarts timer from 0 for WinPause.
    /// </summary>
    public void ScoreWin(int winningPlayerIndex) {
        print(targetScore);
        print(playerList[winningPlayerIndex].GetComponent<PlayerInfo>().name + " wins!");

        RectTransform temp = countdownDisplay.GetComponent<RectTransform>();
        countdownDisplay.GetComponent<Image>().sprite = winnerSprite;
        temp.sizeDelta = new Vector2(125, 48);

        GetComponent<Control>().GamePause(true);
        currentStage = GameStage.Ending;
        currentVictoryStage = VictoryStage.WinPause;
        winningPlayer = winningPlayerIndex;
        timer = 0;
    }

    /// <summary>
    /// Clock-expiry end: picks the highest score, and only a strictly greater score replaces the
    /// current pick, so ties go to the lower index. Scores 2, 5, 5 pick index 1; with no scores it
    /// picks 0.
    /// </summary>
    public void TimeUp() {
        print("Time out");
        RectTransform temp = countdownDisplay.GetComponent<RectTransform>();      
        GetComponent<Control>().GamePause(true);

        countdownDisplay.GetComponent<Image>().sprite = winnerSprite;
        temp.sizeDelta = new Vector2(125, 48);
        winningPlayer = 0;
        iterator = 0;
        foreach (int score in playerScores) {
            if (score > playerScores[winningPlayer]) {
                winningPlayer = iterator;
            }
            iterator += 1;
        }
        currentStage = GameStage.Ending;
        currentVictoryStage = VictoryStage.WinPause;

    }

    /// <summary>
    /// Returns the stage name: Countdown, Playing or Ending.
    /// </summary>
    public string GetCurrentStage() {
        return currentStage.ToString();
    }
}
