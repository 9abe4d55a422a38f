/*
 * Each frame checks whether the menu navigator has a selected element and returns early when none
 * is.
 */
using UnityEngine;

public class ArenaDummyCameraZoom : MonoBehaviour
{
    void Update()
    {
        if (MenuGlobals.menuManager.menuNavigator.selectedElement == null)
        {
            return;
        }
    }
}
