/*
 * Loads the MainMenu scene whenever the B button is pressed.
 */
using UnityEngine;

public class ReturnToMainMenu : MonoBehaviour {
	void Update () {
		if (InputSurrogate.Instance.GetButtonDown(-1, ControlButtons.B)) {
			Application.LoadLevel("MainMenu");
		}
	}
}
