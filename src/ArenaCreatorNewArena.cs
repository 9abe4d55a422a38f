/*
 * Selecting this element opens the new-arena confirmation menu and pushes its starting element.
 */
using UnityEngine;

public class ArenaCreatorNewArena : MonoBehaviour
{
    public void SelectElement()
    {
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.newArenaMenu);
    }
}
