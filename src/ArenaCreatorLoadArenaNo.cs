/*
 * Cancels the load by closing the current menu and opening fileOptionsMenu with true.
 */
using UnityEngine;

public class ArenaCreatorLoadArenaNo : MonoBehaviour {
	public void SelectElement() {
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.fileOptionsMenu, true);
	}
}
