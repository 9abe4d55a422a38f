/*
 * Applies this element's fullscreen setting at the current screen size, but only while this
 * element is the navigator's selected one.
 */
using UnityEngine;

public class FullscreenSelector : MonoBehaviour
{
	public bool fullScreen;

	public void SelectMenuElement()
	{
		if( MenuGlobals.menuManager.menuNavigator.selectedElement == GetComponent<ListElement>() )
		{
			Screen.SetResolution( Screen.width, Screen.height, fullScreen );
		}
	}
}
