/*
 * Blocks menu navigation when shown. Pressing A then clears the selected user to -1, flags a first
 * start and reloads MainMenu.
 */
using UnityEngine;

public class NotSignedIn : MonoBehaviour 
{
	public void Activate()
	{
		gameObject.SetActive(true);
		MenuGlobals.menuManager.menuNavigator.navigationActive = false;
	}

	void Update()
	{
		if(InputSurrogate.Instance.GetButtonDown(-1, ControlButtons.A))
		{
			StartScreen.firstTime = true;
			DataManager.Instance.selectedUserID = -1;
			Application.LoadLevel("MainMenu");
		}
	}
}
