/*
 * Confirms a new arena: clears and rebuilds it, resets the cursor, then closes the menus.
 */
using UnityEngine;

public class ArenaCreatorNewArenaYes : MonoBehaviour
{
    public void SelectElement()
    {
        ArenaCreatorGlobal.arenaCreatorManager.ClearArena();
        ArenaCreatorGlobal.arenaCreatorManager.RebuildMesh();
        ArenaCreatorGlobal.arenaCreatorManager.cursorControl.Initialize();
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
        // CloseMenu reads currentMenu, which the first close left null, so a menu is set again
        // without pushing before the second pop.
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.newArenaMenu, true);
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.CloseMenu();
    }
}
