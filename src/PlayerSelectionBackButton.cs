/*
 * Styles the player-selection back button. When controller navigation has this object's field
 * selected, the text pulses between light grey and a 0.333-alpha light grey, and the arrow uses
 * the light material. Otherwise the text is dark grey and the arrow uses the dark material.
 */
using UnityEngine;

public class PlayerSelectionBackButton : MonoBehaviour {
    public GameObject text;
    public GameObject arrow;

    public Material lightArrowMaterial;
    public Material darkArrowMaterial;

    void Update()
    {
        if (MenuGlobals.menuManager.controllerNavigation.selectedField == GetComponent<MenuControllerNavigationField>())
        {
            // Sin(time × 8) gives a pulse period of 2π/8, about 0.79 s.
            text.GetComponent<TextMesh>().color = Color.Lerp(MenuGlobals.menuManager.lightGreyColor, new Color(MenuGlobals.menuManager.lightGreyColor.r, MenuGlobals.menuManager.lightGreyColor.g, MenuGlobals.menuManager.lightGreyColor.b, 0.333f), Map.map(Mathf.Sin(Time.time * 8f), -1f, 1f, 0f, 1f));
            arrow.GetComponent<Renderer>().material = lightArrowMaterial;
        } else
        {
            text.GetComponent<TextMesh>().color = MenuGlobals.menuManager.darkGreyColor;
            arrow.GetComponent<Renderer>().material = darkArrowMaterial;
        }
    }
}
