/*
 * Unpauses the match and then saves the persistent data.
 */
using UnityEngine;

public class PauseMenuResume : MonoBehaviour
{
	public void Activate()
	{
		Globals.gameManager.pauseMenuManager.UnPause();
        DataManager.Instance.Save();
	}
}
