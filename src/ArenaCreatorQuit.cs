/*
 * Selecting this element opens the quit confirmation menu and pushes its starting element.
 */
using UnityEngine;

public class ArenaCreatorQuit : MonoBehaviour
{
    public void SelectElement()
    {
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.quitMenu);
    }
}
