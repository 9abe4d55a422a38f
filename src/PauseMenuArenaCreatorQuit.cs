/*
 * Restores normal time and loads the ArenaCreator scene.
 */
using UnityEngine;

public class PauseMenuArenaCreatorQuit : MonoBehaviour {
	public void Activate()
	{
        Time.timeScale = 1f;
		Application.LoadLevel("ArenaCreator");
	}
}
