/*
 * Leaves the quit confirmation. The highlight moves to the left link and viewingQuit is cleared,
 * so the panel slides away.
 */
using UnityEngine;

public class PauseMenuQuitNo : MonoBehaviour
{
	public void Activate()
	{
		Globals.gameManager.pauseMenuManager.selectedElement.Deselect();
		Globals.gameManager.pauseMenuManager.selectedElement = GetComponent<PauseMenuElement>().connectedLeft;
		Globals.gameManager.pauseMenuManager.selectedElement.Select();
		Globals.gameManager.pauseMenuManager.viewingQuit = false;
	}
}
