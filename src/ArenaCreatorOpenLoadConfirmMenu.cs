/*
 * Opens the load confirmation menu above the current one and pushes its starting element.
 */
using UnityEngine;

public class ArenaCreatorOpenLoadConfirmMenu : MonoBehaviour
{
    public void SelectElement()
    {
        ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.confirmLoadMenu);
    }
}
