/*
 * Drives one player's name-entry panel. PlayerJoin works out the joining device from an axis name
 * and swaps the join message for the NameTyper. Update then routes input to the typer each frame:
 * keyboard players type letters and spaces directly and delete with Backspace, while a joystick
 * moves a cursor and selects with its A axis, rate-limited by one shared repeat buffer. Until a
 * join, controller is empty and Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPanel : MonoBehaviour {
    private string controller;
    public GameObject joinMessage, nameTyper;
    private NameTyper nameTyperComponent;
    /// <summary>
    /// Only lowercase a to z and space are accepted; filled in Start.
    /// </summary>
    private List<string> acceptableStrings;
    private string parseString;
    /// <summary>
    /// Seconds until a held stick or A press may act again; 0 lets the next input act at once.
    /// </summary>
    private float controllerBuffer;

    void Start () {
        nameTyperComponent = nameTyper.GetComponent<NameTyper>();
        acceptableStrings = new List<string>();
        acceptableStrings.Add("a");
        acceptableStrings.Add("b");
        acceptableStrings.Add("c");
        acceptableStrings.Add("d");
        acceptableStrings.Add("e");
        acceptableStrings.Add("f");
        acceptableStrings.Add("g");
        acceptableStrings.Add("h");
        acceptableStrings.Add("i");
        acceptableStrings.Add("j");
        acceptableStrings.Add("k");
        acceptableStrings.Add("l");
        acceptableStrings.Add("m");
        acceptableStrings.Add("n");
        acceptableStrings.Add("o");
        acceptableStrings.Add("p");
        acceptableStrings.Add("q");
        acceptableStrings.Add("r");
        acceptableStrings.Add("s");
        acceptableStrings.Add("t");
        acceptableStrings.Add("u");
        acceptableStrings.Add("v");
        acceptableStrings.Add("w");
        acceptableStrings.Add("x");
        acceptableStrings.Add("y");
        acceptableStrings.Add("z");
        acceptableStrings.Add(" ");
        controller = string.Empty;
    }

    public void PlayerJoin(string axis) {
        print(axis);
        // The first eight characters give the device kind; a joystick also keeps the ninth, so its
        // prefix is Joystick plus one character, used to build axis names. Names shorter than
        // eight, or a joystick name of exactly eight, make Substring throw.
        controller = axis.Substring(0, 8);
        if (controller.CompareTo("Joystick") == 0) {
            controller += axis.Substring(8, 1);
            // Only joystick players get this initial ActivateKey call.
            nameTyperComponent.ActivateKey("Q");
        }
        print(controller);
        joinMessage.SetActive(false);
        nameTyper.SetActive(true);
    }

    void Update() {
        if (controller.CompareTo("Keyboard") == 0) {
            // Keyboard: key highlights are cleared every frame, then each character typed this
            // frame is handled in order.
            nameTyperComponent.DeactivateKeys();
            parseString = Input.inputString;

            while (parseString.Length > 0) {

                // Uppercase input such as shifted letters is not in the list and is dropped;
                // accepted letters are sent uppercased.
                if (acceptableStrings.Contains(parseString.Substring(0, 1))) {
                    print(parseString.Substring(0, 1));
                    nameTyperComponent.AddKey(parseString.Substring(0, 1).ToUpper());
                    nameTyperComponent.ActivateKey(parseString.Substring(0, 1).ToUpper());
                    parseString = parseString.Substring(1);
                } else {
                    parseString = parseString.Substring(1);
                }
            }
            if (Input.GetKeyDown(KeyCode.Backspace)) {
                nameTyperComponent.DeleteKey();
                nameTyperComponent.ActivateKey("<-");
            }
        } else if(controller.CompareTo(string.Empty) != 0) {
            // Controller: with everything released the buffer resets, so the next press acts
            // immediately.
            if (Input.GetAxis(controller + "Vertical") == 0 && Input.GetAxis(controller + "Horizontal") == 0 && Input.GetAxis(controller + "A") == 0) {
                controllerBuffer = 0;
            } else if (Input.GetAxis(controller + "A") > 0) {
                if (controllerBuffer <= 0) {
                    controllerBuffer = .15f;
                    nameTyperComponent.ActivateKey();
                } else {
                    controllerBuffer -= Time.deltaTime;
                }
            } else {
                // Only the stronger stick axis moves the cursor; equal non-zero magnitudes do
                // nothing. Example: horizontal 0.3 with vertical -0.8 calls GoDown.
                if (Mathf.Abs(Input.GetAxis(controller + "Horizontal")) < Mathf.Abs(Input.GetAxis(controller + "Vertical"))) {
                    if (Input.GetAxis(controller + "Vertical") > 0) {
                        if (controllerBuffer <= 0) {
                            controllerBuffer = .15f;
                            //Move one cell UP
                            nameTyperComponent.GoUp();
                        } else {
                            controllerBuffer -= Time.deltaTime;
                        }
                    } else {
                        if (controllerBuffer <= 0) {
                            controllerBuffer = .15f;
                            //Move one cell down
                            nameTyperComponent.GoDown();
                        } else {
                            controllerBuffer -= Time.deltaTime;
                        }
                    }
                } else if (Mathf.Abs(Input.GetAxis(controller + "Horizontal")) > Mathf.Abs(Input.GetAxis(controller + "Vertical"))) {
                    if (Input.GetAxis(controller + "Horizontal") > 0) {
                        if (controllerBuffer <= 0) {
                            controllerBuffer = .15f;
                            //Move one cell right
                            nameTyperComponent.GoRight();
                        } else {
                            controllerBuffer -= Time.deltaTime;
                        }
                    } else {
                        if (controllerBuffer <= 0) {
                            controllerBuffer = .15f;
                            //Move one cell left
                            nameTyperComponent.GoLeft();
                        } else {
                            controllerBuffer -= Time.deltaTime;
                        }
                    }
                }
            }
        }
    }
}
