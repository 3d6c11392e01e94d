/*
 * Links an on-screen key to its four neighbours and holds its letter.
 */
using UnityEngine;

public class KeyboardKey : MonoBehaviour 
{
	public GameObject up;
	public GameObject down;
	public GameObject left;
	public GameObject right;
	public string letter;
}
