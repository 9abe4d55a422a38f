/*
 * Cancels the overwrite: pops the confirmation entry and returns to the save menu at its kept
 * highlight.
 */
using UnityEngine;

public class ArenaCreatorOverwriteArenaNo : MonoBehaviour
{
    public void SelectElement()
    {
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.saveMenu, true);
    }
}
