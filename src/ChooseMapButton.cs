/*
 * Makes a menu button usable only while everybodyReady is true, a flag set from outside. Every
 * frame it shows or hides the arrow and text, splices the button's MenuControllerNavigationField
 * out of or back into the left-right navigation chain, and colours it by whether it holds
 * controller focus.
 */
using UnityEngine;

public class ChooseMapButton : MonoBehaviour
{		
	public GameObject arrow;
	public GameObject text;
    public GameObject underline;

	public Material darkArrowMaterial;
	public Material lightArrowMaterial;

	public bool everybodyReady = false;
	
	void Update () {
        arrow.SetActive(everybodyReady);
        text.SetActive(everybodyReady);

        if (!everybodyReady)
        {
            // Not ready: the left and right neighbours are linked to each other, so controller
            // navigation skips this button.
            gameObject.GetComponent<MenuControllerNavigationField>().connectedLeft.connectedRight = gameObject.GetComponent<MenuControllerNavigationField>().connectedRight;
            gameObject.GetComponent<MenuControllerNavigationField>().connectedRight.connectedLeft = gameObject.GetComponent<MenuControllerNavigationField>().connectedLeft;

            if (MenuGlobals.menuManager.controllerNavigation.selectedField == gameObject.GetComponent<MenuControllerNavigationField>())
            {
                // If focus was on this button it moves to the left neighbour, so focus does not
                // rest on a hidden button.
                MenuGlobals.menuManager.controllerNavigation.selectedField = gameObject.GetComponent<MenuControllerNavigationField>().connectedLeft;
            }

            // The underline is hidden here and not re-enabled by this class.
            underline.SetActive(false);
        }
        else
        {
            // Ready: both neighbours point back at this field, restoring it between them.
            gameObject.GetComponent<MenuControllerNavigationField>().connectedLeft.connectedRight = gameObject.GetComponent<MenuControllerNavigationField>();
            gameObject.GetComponent<MenuControllerNavigationField>().connectedRight.connectedLeft = gameObject.GetComponent<MenuControllerNavigationField>();
        }

		if (MenuGlobals.menuManager.controllerNavigation.selectedField == gameObject.GetComponent<MenuControllerNavigationField>())
		{
            // Selected text pulses between full light grey and the same grey at alpha 0.333;
            // sin(Time.time * 8) repeats about every 0.79 s.
            text.GetComponent<TextMesh>().color = Color.Lerp(MenuGlobals.menuManager.lightGreyColor, new Color(MenuGlobals.menuManager.lightGreyColor.r, MenuGlobals.menuManager.lightGreyColor.g, MenuGlobals.menuManager.lightGreyColor.b, 0.333f), Map.map(Mathf.Sin(Time.time * 8), -1, 1, 0, 1));
            arrow.GetComponent<Renderer>().material = lightArrowMaterial;
		}
		else
		{
			text.GetComponent<TextMesh>().color = MenuGlobals.menuManager.darkGreyColor;
            arrow.GetComponent<Renderer>().material = darkArrowMaterial;
		}



	}
}
