/*
 * Opens the controls view. It moves the pause menu's highlight to this element's right link, sets
 * viewingControls, and slides in the help menu.
 */
using UnityEngine;

public class PauseMenuControls : MonoBehaviour {
    public HelpMenu helpMenu;
    public void Activate()
    {
        Globals.gameManager.pauseMenuManager.selectedElement.Deselect();
        Globals.gameManager.pauseMenuManager.selectedElement = GetComponent<PauseMenuElement>().connectedRight;
        Globals.gameManager.pauseMenuManager.selectedElement.Select();
        Globals.gameManager.pauseMenuManager.viewingControls = true;
        helpMenu.SlideIn();
    }
}
