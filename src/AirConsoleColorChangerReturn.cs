/*
 * After a one-frame wait, resends each active player box's team colour to its controller. Team 1
 * gets ColorManager.team2Color, team 0 gets team1Color, and any other team gets colour 0. Box
 * controller numbers are one-based, so one is subtracted before calling ChangeColor.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using NDream.AirConsole;
using Newtonsoft.Json.Linq;

public class AirConsoleColorChangerReturn : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(RefreshColors());
    }

    IEnumerator RefreshColors()
    {
        // Waiting one frame lets the other Start methods in the scene run before colours are sent.
        yield return 0;
        for (int i = 0; i < MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes.Length; i++)
        {
            if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].boxActive)
            {
                if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].currentTeam == 1)
                {
                    // Controller number 1 becomes player number 0, which ChangeColor turns into a
                    // device id.
                    AirConsoleColorChanger.instance.ChangeColor((int)ColorManager.team2Color, MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].controllerNumber - 1);
                }
                else if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].currentTeam == 0)
                {
                    AirConsoleColorChanger.instance.ChangeColor((int)ColorManager.team1Color, MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].controllerNumber - 1);
                }
                else
                {
                    AirConsoleColorChanger.instance.ChangeColor(0, MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].controllerNumber - 1);
                }

            }
        }
    }
}
