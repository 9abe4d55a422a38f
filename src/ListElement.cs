/*
 * One node in a menu list: it links to the entries above and below, holds a connected menu and its
 * row number, and Select and Deselect set its text to light or dark grey.
 */
using UnityEngine;

public class ListElement : MonoBehaviour
{
	public ListElement connectedUp;
	public ListElement connectedDown;
	public MenuList connectedMenu;

	public int listNum;

	public void Select()
	{
		GetComponent<TextMesh>().color = MenuGlobals.menuManager.lightGreyColor;
	}

	public void Deselect()
	{
		GetComponent<TextMesh>().color = MenuGlobals.menuManager.darkGreyColor;
	}
}
