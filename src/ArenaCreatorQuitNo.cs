/*
 * Cancels quitting: pops the confirmation entry and returns to the file menu at its kept
 * highlight.
 */
using UnityEngine;

public class ArenaCreatorQuitNo : MonoBehaviour
{
    public void SelectElement()
    {
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.fileMenu, true);
    }
}
