/*
 * Goes from the controls view to options. The highlight moves to the left link, viewingControls is
 * cleared and viewingOptions is set, so the options panel slides back in.
 */
using UnityEngine;

public class PauseMenuControlsBack : MonoBehaviour {
	public void Activate()
	{
		Globals.gameManager.pauseMenuManager.selectedElement.Deselect();
		Globals.gameManager.pauseMenuManager.selectedElement = GetComponent<PauseMenuElement>().connectedLeft;
		Globals.gameManager.pauseMenuManager.selectedElement.Select();
        Globals.gameManager.pauseMenuManager.viewingControls = false;
        Globals.gameManager.pauseMenuManager.viewingOptions = true;
    }
}
