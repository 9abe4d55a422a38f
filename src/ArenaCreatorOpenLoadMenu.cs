/*
 * Replaces the current menu with the load menu. It pops the current entry, has the load menu's
 * children rebuild their lists through PopulateList, then opens the menu with a fresh starting
 * element.
 */
using UnityEngine;

public class ArenaCreatorOpenLoadMenu : MonoBehaviour
{
    public void SelectElement()
    {
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.loadMenu.BroadcastMessage("PopulateList", SendMessageOptions.DontRequireReceiver);
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.loadMenu);
    }
}
