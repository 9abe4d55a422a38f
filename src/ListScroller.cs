/*
 * Smoothly scrolls this object vertically to follow the selected element's row, at 0.666 units per
 * listNum.
 */
using UnityEngine;

public class ListScroller : MonoBehaviour
{
	public MenuList scrollingList;

	private int scrollPosition;

	void Update()
	{
		if( scrollingList != null )
		{
			// With a list assigned, it follows only while that list is the selected menu and has a
			// selected element, and otherwise keeps the last position; without a list it always
			// follows and needs a selected element.
			if( MenuGlobals.menuManager.menuNavigator.selectedMenu == scrollingList && MenuGlobals.menuManager.menuNavigator.selectedElement != null )
			{
				scrollPosition = MenuGlobals.menuManager.menuNavigator.selectedElement.listNum;
			}
		}
		else
		{
			scrollPosition = MenuGlobals.menuManager.menuNavigator.selectedElement.listNum;
		}
		// A lerp factor of deltaTime times 30 closes most of the gap each frame; e.g. listNum 5
		// targets a y of 3.33.
		transform.localPosition = Vector3.Lerp( transform.localPosition, new Vector3( transform.localPosition.x, scrollPosition * 0.666f, 0 ), Time.deltaTime * 30.0f );
	}
}
