using UnityEngine;

public class ResolutionListElement : MonoBehaviour 
{
	public int resolutionIndex;

	/// <summary>
	/// resolutionIndex must already be set when Awake runs, or the match is checked against index
	/// 0.
	/// </summary>
	void Awake()
	{
		if(Screen.width == Screen.resolutions[resolutionIndex].width && Screen.height == Screen.resolutions[resolutionIndex].height)
		{
			MenuGlobals.menuManager.menuNavigator.selectedMenu.defaultElement = GetComponent<ListElement>();
		}
	}

	public void SelectMenuElement()
	{
		// Keeps the current fullscreen mode and changes only the size.
		Screen.SetResolution(Screen.resolutions[resolutionIndex].width, Screen.resolutions[resolutionIndex].height, Screen.fullScreen);
	}
}
