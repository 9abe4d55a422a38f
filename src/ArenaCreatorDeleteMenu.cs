/*
 * Opens the confirm-delete menu, passing false to OpenMenu, when this element is selected.
 */
using UnityEngine;

public class ArenaCreatorDeleteMenu : MonoBehaviour {
	public void SelectElement() { ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.confirmDeleteMenu, false); }
}
