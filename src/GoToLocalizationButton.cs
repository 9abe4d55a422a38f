/*
 * Half a second after being enabled, asks the start screen to slide in the localization view.
 */
using UnityEngine;

public class GoToLocalizationButton : MonoBehaviour
{
	public StartScreen startScreen;

	void OnEnable()
	{
		Invoke( "GoToLocalization", 0.5f );
	}

	public void GoToLocalization()
	{
		startScreen.SlideInLocalization();
	}
}
