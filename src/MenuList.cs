/*
 * Each frame, paints the element recorded as chosen in light grey, and recolors the shared GUI
 * tint while the navigator has this list selected and tinting is on.
 */
using UnityEngine;

public class MenuList : MonoBehaviour
{
	public MenuList previousMenu;
	public ListElement defaultElement;
	public ListElement selectedElement;

	public bool tintUI;
	public Color tintColor;

	public bool dontCloseOnA = false;

	void Update()
	{
		if (selectedElement)
			selectedElement.GetComponent<TextMesh>().color = MenuGlobals.menuManager.lightGreyColor;

		if (tintUI && MenuGlobals.menuManager.menuNavigator.selectedMenu == this)
		{
			MenuGlobals.menuManager.guiColorChanger.color = tintColor;
		}
	}
}
