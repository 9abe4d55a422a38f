/*
 * Opens the quit confirmation. The highlight moves to the right link and viewingQuit is set, so
 * AdjustBlade slides the quit panel in.
 */
using UnityEngine;

public class PauseMenuQuit : MonoBehaviour
{
	public void Activate()
	{
		Globals.gameManager.pauseMenuManager.selectedElement.Deselect();
		Globals.gameManager.pauseMenuManager.selectedElement = GetComponent<PauseMenuElement>().connectedRight;
		Globals.gameManager.pauseMenuManager.selectedElement.Select();
		Globals.gameManager.pauseMenuManager.viewingQuit = true;
	}
}
