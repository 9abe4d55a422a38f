/*
 * Slides in the assigned help menu each time this object is enabled.
 */
using UnityEngine;

public class LoadHowToPlay : MonoBehaviour
{
	public HelpMenu helpMenu;

	void OnEnable()
	{
		helpMenu.SlideIn();
	}
}
