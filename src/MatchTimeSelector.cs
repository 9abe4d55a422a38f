/*
 * While this option is selected, sets the match length in seconds from minutes, so 3 gives 180,
 * and points its connected menu's back link at this menu.
 */
using UnityEngine;

public class MatchTimeSelector : MonoBehaviour
{
	public float gameLengthInMinutes;
	public MenuList thisMenu;

	void Update()
	{
		if( MenuGlobals.menuManager.menuNavigator.selectedElement == GetComponent<ListElement>() )
		{
			GameTimerManager.gameLength = gameLengthInMinutes * 60;
			GetComponent<ListElement>().connectedMenu.previousMenu = thisMenu;
		}
	}
}
