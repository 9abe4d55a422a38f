/*
 * While this ListElement is the menu's selected element, copies gameMode into the static
 * GameModeManager.gameMode every frame.
 */
using UnityEngine;

public class GameModeSelector : MonoBehaviour {

    public GameModeManager.GameMode gameMode;

    void Update()
    {
        if (MenuGlobals.menuManager.menuNavigator.selectedElement == GetComponent<ListElement>())
        {
            GameModeManager.gameMode = gameMode;
        }
    }
}
