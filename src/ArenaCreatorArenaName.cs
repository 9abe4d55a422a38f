/*
 * Lets the player type the current arena's name from the keyboard. SelectElement switches to
 * typing mode and sets the menu manager's inputting flag. From then on, Update reads raw key
 * presses, edits currentName, writes it into ArenaCreatorManager.currentArena and draws it with a
 * blinking cursor. A start or B press calls ConfirmName, which leaves typing mode and clears the
 * flags again. Outside typing mode, Update only colors the text by whether this element is
 * focused.
 */
using UnityEngine;

public class ArenaCreatorArenaName : MonoBehaviour {
	/// <summary>
	/// True between SelectElement and ConfirmName; keys are read only during this period.
	/// </summary>
	public bool typingName;
	public string currentName;
	public TextMesh arenaNameText;

	/// <summary>
	/// Set on the first typing frame so that this frame reads no keys; SelectElement and
	/// ConfirmName both clear it.
	/// </summary>
	public bool inputDelay;

	/// <summary>
	/// Copies the saved name in without any length cap. A longer stored name is shown in full until
	/// the first typing frame after the delay cuts it to 15 characters.
	/// </summary>
	public void Initialize () {
		currentName = ArenaCreatorManager.currentArena.arenaName;
		arenaNameText.text = currentName;
	}

	/// <summary>
	/// Starts typing mode; clearing inputDelay makes the next Update skip key reading.
	/// </summary>
	public void SelectElement () {
		typingName = true;
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.inputting = true;
		inputDelay = false;
	}

	/// <summary>
	/// Stores currentName into the arena and applies the deselected color. The focus-based coloring
	/// in Update replaces that color on the next frame if this element is still focused.
	/// </summary>
	public void ConfirmName (string _arenaName) {
		ArenaCreatorManager.currentArena.arenaName = currentName;
		arenaNameText.text = currentName;
		arenaNameText.color = this.GetComponent <ArenaCreatorMenuElement>().deselectedColor;

		typingName = false;
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.inputting = false;
		inputDelay = false;
	}

	void Update () {
		// The focused element is the last entry of currentElements; an empty list leaves the color
		// unchanged.
		if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count > 0) {
			arenaNameText.color = ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count - 1] == GetComponent <ArenaCreatorMenuElement>() ? 
				GetComponent <ArenaCreatorMenuElement>().selectedColor : GetComponent <ArenaCreatorMenuElement>().deselectedColor;
		}
		if (typingName == true) {
			// The first frame after SelectElement only arms inputDelay, so no characters are added
			// or removed on that frame.
			if (inputDelay == false) {
				inputDelay = true;
			}
			else {
				// Backspace is handled before any additions. If backspace and a letter are pressed
				// on the same frame, the last character is removed and then the letter is
				// appended. On an empty name, backspace does nothing.
				if (Input.GetKeyDown(KeyCode.Backspace) == true) {
					if (currentName.Length > 0) {
						currentName= currentName.Substring(0, currentName.Length - 1);
					}
				}

				if (Input.GetKeyDown(KeyCode.Space) == true) {
					currentName += " ";
				}

				// Each letter is uppercase only while Left Shift is held; Right Shift is not
				// checked. Several keys pressed on the same frame are appended in a fixed order: A
				// to Z, then 0 to 9.
				if (Input.GetKeyDown(KeyCode.A) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "A";
					}
					else {
						currentName += "a";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.B) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "B";
					}
					else {
						currentName += "b";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.C) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "C";
					}
					else {
						currentName += "c";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.D) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "D";
					}
					else {
						currentName += "d";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.E) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "E";
					}
					else {
						currentName += "e";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.F) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "F";
					}
					else {
						currentName += "f";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.G) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "G";
					}
					else {
						currentName += "g";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.H) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "H";
					}
					else {
						currentName += "h";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.I) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "I";
					}
					else {
						currentName += "i";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.J) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "J";
					}
					else {
						currentName += "j";
					}
					
				}
				
				if (Input.GetKeyDown(KeyCode.K) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "K";
					}
					else {
						currentName += "k";
					}
					
				}
				
				if (Input.GetKeyDown(KeyCode.L) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "L";
					}
					else {
						currentName += "l";
					}
					
				}
				
				if (Input.GetKeyDown(KeyCode.M) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "M";
					}
					else {
						currentName += "m";
					}
					
				}
				
				if (Input.GetKeyDown(KeyCode.N) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "N";
					}
					else {
						currentName += "n";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.O) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "O";
					}
					else {
						currentName += "o";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.P) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "P";
					}
					else {
						currentName += "p";
					}
					
				}
				
				if (Input.GetKeyDown(KeyCode.Q) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "Q";
					}
					else {
						currentName += "q";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.R) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "R";
					}
					else {
						currentName += "r";
					}
					
				}
				
				if (Input.GetKeyDown(KeyCode.S) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "S";
					}
					else {
						currentName += "s";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.T) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "T";
					}
					else {
						currentName += "t";
					}
					
				}
				
				if (Input.GetKeyDown(KeyCode.U) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "U";
					}
					else {
						currentName += "u";
					}
					
				}
				
				if (Input.GetKeyDown(KeyCode.V) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "V";
					}
					else {
						currentName += "v";
					}
					
				}
				
				if (Input.GetKeyDown(KeyCode.W) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "W";
					}
					else {
						currentName += "w";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.X) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "X";
					}
					else {
						currentName += "x";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.Y) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "Y";
					}
					else {
						currentName += "y";
					}
				}
				
				if (Input.GetKeyDown(KeyCode.Z) == true) {
					if (Input.GetKey (KeyCode.LeftShift) == true) {
						currentName += "Z";
					}
					else {
						currentName += "z";
					}
					
				}
				
				// Top-row and keypad digits produce the same character, and pressing both on one
				// frame adds that character only once.
				if (Input.GetKeyDown(KeyCode.Alpha0) == true || Input.GetKeyDown(KeyCode.Keypad0) == true) {
					currentName += "0";
				}
				
				if (Input.GetKeyDown(KeyCode.Alpha1) == true || Input.GetKeyDown(KeyCode.Keypad1) == true) {
					currentName += "1";
				}
				
				if (Input.GetKeyDown(KeyCode.Alpha2) == true || Input.GetKeyDown(KeyCode.Keypad2) == true) {
					currentName += "2";
				}
				
				if (Input.GetKeyDown(KeyCode.Alpha3) == true || Input.GetKeyDown(KeyCode.Keypad3) == true) {
					currentName += "3";
				}
				
				if (Input.GetKeyDown(KeyCode.Alpha4) == true || Input.GetKeyDown(KeyCode.Keypad4) == true) {
					currentName += "4";
				}
				
				if (Input.GetKeyDown(KeyCode.Alpha5) == true || Input.GetKeyDown(KeyCode.Keypad5) == true) {
					currentName += "5";
				}
				
				if (Input.GetKeyDown(KeyCode.Alpha6) == true || Input.GetKeyDown(KeyCode.Keypad6) == true) {
					currentName += "6";
				}
				
				if (Input.GetKeyDown(KeyCode.Alpha7) == true || Input.GetKeyDown(KeyCode.Keypad7) == true) {
					currentName += "7";
				}
				
				if (Input.GetKeyDown(KeyCode.Alpha8) == true || Input.GetKeyDown(KeyCode.Keypad8) == true) {
					currentName += "8";
				}
				
				if (Input.GetKeyDown(KeyCode.Alpha9) == true || Input.GetKeyDown(KeyCode.Keypad9) == true) {
					currentName += "9";
				}

				// Names are capped at 15 characters. A sixteenth character is appended and then
				// cut off again, so a full name stops growing.
				if (currentName.Length > 15) {
					currentName = currentName.Substring(0, 15);
				}

				// The arena's name is updated on every typing frame, so the edit is already stored
				// before ConfirmName runs.
				ArenaCreatorManager.currentArena.arenaName = currentName;
				// The cursor blinks with sin(Time.time * 50), whose period is 2π/50, about 0.126
				// seconds. The underscore shows for half of each cycle, roughly eight times a
				// second.
				if (Mathf.Sin (Time.time * 50) > 0) {
					arenaNameText.text = currentName + "_";
				}
				else {
					arenaNameText.text = currentName;
				}
				
				// Start or B ends typing, and ConfirmName redraws the text without the cursor.
				if (ArenaCreatorGlobal.arenaCreatorManager.inputs.startPressed == true || ArenaCreatorGlobal.arenaCreatorManager.inputs.bPressed == true) {
					ConfirmName(currentName);
				}
			}
		}
	}
}
