/*
 * Holds a character and links to neighbouring keys in four directions; highlighting only turns the
 * key's renderer on or off.
 */
using UnityEngine;

public class KeyboardKey : MonoBehaviour {
	public string character;

	public KeyboardKey leftKey;
	public KeyboardKey rightKey;
	public KeyboardKey upKey;
	public KeyboardKey downKey;

	void Start () {
	
	}

	public void Highlight () {
		GetComponent<Renderer>().enabled = true;
	}

	public void Unhighlight () {
		GetComponent<Renderer>().enabled = false;
	}
	

	
}
