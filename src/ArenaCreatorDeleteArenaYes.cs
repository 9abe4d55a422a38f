/*
 * Confirms deleting the arena highlighted in the arena list. It first runs a fixed sequence of
 * menu calls: close, open fileOptionsMenu, close, open loadMenu, close. It then deletes by the
 * list element's arenaIndex, broadcasts PopulateList to loadMenu, and reopens loadMenu.
 */
using UnityEngine;

public class ArenaCreatorDeleteArenaYes : MonoBehaviour {

	public void SelectElement() {
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.fileOptionsMenu, true);
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.loadMenu, true);
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();

		// arenaIndex is read only after the menu calls above, so it is whatever currentElement
		// holds at that point.
		ArenaCreatorGlobal.arenaCreatorManager.saveLoad.DeleteArena(ArenaCreatorGlobal.arenaCreatorManager.arenaList.currentElement.arenaIndex);

		// BroadcastMessage calls PopulateList on every component of loadMenu and its children.
		// DontRequireReceiver avoids an error when none has it. This runs before loadMenu is
		// reopened.
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.loadMenu.BroadcastMessage("PopulateList", SendMessageOptions.DontRequireReceiver);
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.loadMenu, false);
	}
}
