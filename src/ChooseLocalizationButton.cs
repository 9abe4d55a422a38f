/*
 * Loads the LoadMainMenu scene a third of a second after this object is enabled.
 */
using UnityEngine;

public class ChooseLocalizationButton : MonoBehaviour
{
	void OnEnable()
	{
		Invoke( "GoToMenu", 0.333f );
	}

	public void GoToMenu()
	{
		Application.LoadLevel( "LoadMainMenu" );
	}
}
