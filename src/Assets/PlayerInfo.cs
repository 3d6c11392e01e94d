/*
 * Holds a player's display name, set and read by PlayerControl.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour {
    public string name;
}
