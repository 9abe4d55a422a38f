/*
 * Replaces the current arena with the one loaded from the highlighted list entry's arenaIndex, and
 * rebuilds the mesh. It then runs the same close and open sequence through fileOptionsMenu and
 * loadMenu that the delete confirmation uses, ending with a close.
 */
using UnityEngine;

public class ArenaCreatorLoadArenaYes : MonoBehaviour {
	public void SelectElement() {
		ArenaCreatorManager.currentArena = ArenaCreatorGlobal.arenaCreatorManager.saveLoad.LoadArena(ArenaCreatorGlobal.arenaCreatorManager.arenaList.currentElement.arenaIndex);
		// This comes after the assignment, so it runs once currentArena refers to the loaded
		// arena.
		ArenaCreatorGlobal.arenaCreatorManager.RebuildMesh();
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.fileOptionsMenu, true);
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.loadMenu, true);
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
	}
}
