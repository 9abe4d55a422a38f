/*
 * Saves the arena, then unwinds the menus. fileMenu is reopened without pushing so that the second
 * CloseMenu has a non-null menu, and RemoveAt(0) then drops the bottom stack entry.
 */
using UnityEngine;

public class ArenaCreatorOverwriteArenaYes : MonoBehaviour
{
    public void SelectElement()
    {
        ArenaCreatorGlobal.arenaCreatorManager.saveLoad.SaveArena(ArenaCreatorManager.currentArena);
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.fileMenu, true);
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.RemoveAt(0);
    }
}
