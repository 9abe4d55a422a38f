/*
 * Loads the named scene when PressButton is called; releasing the mouse over it does nothing.
 */
using UnityEngine;

public class LoadLevelButton : MonoBehaviour {
	public string sceneName;

	void OnMouseUpAsButton () {
	}

	public void PressButton () {
		Application.LoadLevel(sceneName);
	}
}
