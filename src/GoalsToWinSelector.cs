/*
 * While this ListElement is selected, writes numGoalsToWin into the static NumGoalsToWinManager
 * each frame and sets the connected menu's previousMenu to thisMenu.
 */
using UnityEngine;

public class GoalsToWinSelector : MonoBehaviour
{
    public int numGoalsToWin;
    public MenuList thisMenu;

    void Update()
    {
        if (MenuGlobals.menuManager.menuNavigator.selectedElement == GetComponent<ListElement>())
        {
            NumGoalsToWinManager.numGoalsToWin = numGoalsToWin;
            GetComponent<ListElement>().connectedMenu.previousMenu = thisMenu;
        }
    }
}
