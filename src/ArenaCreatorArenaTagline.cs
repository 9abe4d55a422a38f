/*
 * Lets the player type a tagline for the current arena from the keyboard, and writes each edit
 * straight into ArenaCreatorManager.currentArena.arenaTagline. Initialize fills the edit buffer
 * and the text mesh from the stored tagline. SelectElement turns typing on and sets the menu
 * manager's shared inputting flag. While typing is on, Update reads keys every frame until start
 * or b calls ConfirmTagline, which clears both flags. Update also colours the text according to
 * whether this element is the last entry of the menu manager's currentElements.
 */
using UnityEngine;

public class ArenaCreatorArenaTagline : MonoBehaviour {
	/// <summary>
	/// Stays true from SelectElement until ConfirmTagline, and gates all key reading in Update.
	/// </summary>
	public bool typingTagline;
	public string currentTagline;
	public TextMesh arenaTaglineText;
	/// <summary>
	/// Set to false on select and on confirm. The first typing frame in Update only sets it to
	/// true, so no keys are read on that frame.
	/// </summary>
	public bool inputDelay;

	/// <summary>
	/// Update reads currentTagline.Length on every typing frame, so the buffer must be non-null
	/// before SelectElement turns typing on.
	/// </summary>
	public void Initialize() {
		currentTagline = ArenaCreatorManager.currentArena.arenaTagline;
		arenaTaglineText.text = currentTagline;
	}

	public void SelectElement() {
		typingTagline = true;
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.inputting = true;
		inputDelay = false;
	}

	public void ConfirmTagline(string _tagline) {
		ArenaCreatorManager.currentArena.arenaTagline = currentTagline;
		// Redrawing from the buffer drops the blinking "_" that Update may have left on the text.
		arenaTaglineText.text = currentTagline;
		arenaTaglineText.color = GetComponent<ArenaCreatorMenuElement>().deselectedColor;
		typingTagline = false;
		// Clears the shared flag that SelectElement set.
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.inputting = false;
		inputDelay = false;
	}

	void Update() {
		// The element counts as selected when it is the last entry of currentElements. An empty
		// list skips the recolour, so Count-1 is never -1.
		if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count > 0) {
			arenaTaglineText.color = (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count-1] == GetComponent<ArenaCreatorMenuElement>()) ? GetComponent<ArenaCreatorMenuElement>().selectedColor : GetComponent<ArenaCreatorMenuElement>().deselectedColor;
		}

		if (typingTagline) {
			if (!inputDelay) {
				inputDelay = true;
			} else {
				// The length check stops Substring from getting a length of -1 on an empty buffer.
				if (Input.GetKeyDown(KeyCode.Backspace) && currentTagline.Length > 0) { currentTagline = currentTagline.Substring(0, currentTagline.Length-1); }
				if (Input.GetKeyDown(KeyCode.Space)) { currentTagline = currentTagline + " "; }

				// Only Left Shift gives capitals. When several letters go down in one frame they
				// are all added in alphabetical order, so pressing b and a together gives "ab".
				if (Input.GetKeyDown(KeyCode.A)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "A" : "a"); }
				if (Input.GetKeyDown(KeyCode.B)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "B" : "b"); }
				if (Input.GetKeyDown(KeyCode.C)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "C" : "c"); }
				if (Input.GetKeyDown(KeyCode.D)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "D" : "d"); }
				if (Input.GetKeyDown(KeyCode.E)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "E" : "e"); }
				if (Input.GetKeyDown(KeyCode.F)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "F" : "f"); }
				if (Input.GetKeyDown(KeyCode.G)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "G" : "g"); }
				if (Input.GetKeyDown(KeyCode.H)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "H" : "h"); }
				if (Input.GetKeyDown(KeyCode.I)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "I" : "i"); }
				if (Input.GetKeyDown(KeyCode.J)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "J" : "j"); }
				if (Input.GetKeyDown(KeyCode.K)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "K" : "k"); }
				if (Input.GetKeyDown(KeyCode.L)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "L" : "l"); }
				if (Input.GetKeyDown(KeyCode.M)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "M" : "m"); }
				if (Input.GetKeyDown(KeyCode.N)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "N" : "n"); }
				if (Input.GetKeyDown(KeyCode.O)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "O" : "o"); }
				if (Input.GetKeyDown(KeyCode.P)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "P" : "p"); }
				if (Input.GetKeyDown(KeyCode.Q)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "Q" : "q"); }
				if (Input.GetKeyDown(KeyCode.R)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "R" : "r"); }
				if (Input.GetKeyDown(KeyCode.S)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "S" : "s"); }
				if (Input.GetKeyDown(KeyCode.T)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "T" : "t"); }
				if (Input.GetKeyDown(KeyCode.U)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "U" : "u"); }
				if (Input.GetKeyDown(KeyCode.V)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "V" : "v"); }
				if (Input.GetKeyDown(KeyCode.W)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "W" : "w"); }
				if (Input.GetKeyDown(KeyCode.X)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "X" : "x"); }
				if (Input.GetKeyDown(KeyCode.Y)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "Y" : "y"); }
				if (Input.GetKeyDown(KeyCode.Z)) { currentTagline = currentTagline + (Input.GetKey(KeyCode.LeftShift) ? "Z" : "z"); }

				// Digits come from either the top row or the keypad, and Shift has no effect on
				// them.
				if (Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Keypad0)) { currentTagline += "0"; }
				if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1)) { currentTagline += "1"; }
				if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2)) { currentTagline += "2"; }
				if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3)) { currentTagline += "3"; }
				if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4)) { currentTagline += "4"; }
				if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5)) { currentTagline += "5"; }
				if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6)) { currentTagline += "6"; }
				if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7)) { currentTagline += "7"; }
				if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8)) { currentTagline += "8"; }
				if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9)) { currentTagline += "9"; }

				// The limit is applied after every append in the frame. For example, a
				// 19-character buffer plus "a" and "b" in one frame becomes 21 characters and is
				// cut back to end in "a".
				if (currentTagline.Length > 20) { currentTagline = currentTagline.Substring(0, 20);}
				// The arena is updated on every typing frame, so it holds the edit even before it
				// is confirmed.
				ArenaCreatorManager.currentArena.arenaTagline = currentTagline;
				// The sine is positive about half the time with a period of 2π/50, about 0.126 s,
				// so the "_" cursor blinks.
				if (Mathf.Sin(Time.time * 50) > 0) { arenaTaglineText.text = currentTagline + "_"; }
				else { arenaTaglineText.text = currentTagline; }
				// Either button ends typing. bPressed also fires on the Delete key.
				if (ArenaCreatorGlobal.arenaCreatorManager.inputs.startPressed || ArenaCreatorGlobal.arenaCreatorManager.inputs.bPressed) {
					ConfirmTagline(currentTagline);
				}

			}
		}
	}
}
