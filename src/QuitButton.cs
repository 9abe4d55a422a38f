/*
 * Logs a line and quits; Application.Quit is ignored in the editor.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour 
{
	public void SelectMenuElement () 
	{
		print ("HI");

		Application.Quit();
	}

}
