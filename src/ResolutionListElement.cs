/*
 * Holds an index into Screen.resolutions. On Start, a row matching the current screen size becomes
 * the default of whichever menu is selected then. Selecting the row applies that resolution and
 * keeps the fullscreen state.
 */
using UnityEngine;

public class ResolutionListElement : MonoBehaviour 
{
	public int resolutionIndex;

	void Start()
	{
		if(Screen.width == Screen.resolutions[resolutionIndex].width && Screen.height == Screen.resolutions[resolutionIndex].height)
		{
			MenuGlobals.menuManager.menuNavigator.selectedMenu.defaultElement = GetComponent<ListElement>();
		}
	}

	public void SelectMenuElement()
	{
		Screen.SetResolution(Screen.resolutions[resolutionIndex].width, Screen.resolutions[resolutionIndex].height, Screen.fullScreen);
	}
}
