/*
 * Enters options. The highlight moves to this element's right link and viewingOptions is set, so
 * AdjustBlade brings the options panel in.
 */
using UnityEngine;

public class PauseMenuOptions : MonoBehaviour
{
	public void Activate()
	{
		Globals.gameManager.pauseMenuManager.selectedElement.Deselect();
		Globals.gameManager.pauseMenuManager.selectedElement = GetComponent<PauseMenuElement>().connectedRight;
		Globals.gameManager.pauseMenuManager.selectedElement.Select();
		Globals.gameManager.pauseMenuManager.viewingOptions = true;
	}
}
