/*
 * Opens the file options menu when selected; PopulateList fills in arenaIndex and listIndex.
 */
using UnityEngine;

public class ArenaCreatorArenaListElement : MonoBehaviour {
	public bool newButton;
	public int arenaIndex;
	public int listIndex;
	public void SelectElement () {
		ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.fileOptionsMenu, false);
	}
}
