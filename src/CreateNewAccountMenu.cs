/*
 * When the menu list is initialized, turns off menu navigation and shows the assigned player box.
 */
using UnityEngine;

public class CreateNewAccountMenu : MonoBehaviour
{
	public GameObject playerBox;

	public void InitiliazeMenuList()
	{
		MenuGlobals.menuManager.menuNavigator.navigationActive = false;
		playerBox.SetActive( true );
	}
}
