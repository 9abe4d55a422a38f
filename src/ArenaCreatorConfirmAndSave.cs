/*
 * When selected, saves the current arena, unless saveLoad reports that its name is already taken.
 * In that case it opens the overwrite menu and saves nothing. After a fresh save it closes the
 * current menu and opens the file menu.
 */
using UnityEngine;

public class ArenaCreatorConfirmAndSave : MonoBehaviour {
	public void SelectElement() {
		if (ArenaCreatorGlobal.arenaCreatorManager.saveLoad.ArenaExists(ArenaCreatorManager.currentArena.arenaName)) {
			ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.overwriteArenaMenu, false);
		} else {
			ArenaCreatorGlobal.arenaCreatorManager.saveLoad.SaveArena(ArenaCreatorManager.currentArena);
			ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
			ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.fileMenu, true);
		}
	}
}
