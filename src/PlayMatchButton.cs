/*
 * Loads the PlayerSelection scene 0.333 seconds after each enable.
 */
using UnityEngine;

public class PlayMatchButton : MonoBehaviour 
{
	void OnEnable()
	{
		Invoke("PlayMatch", 0.333f);
	}

	public void PlayMatch()
	{
		Application.LoadLevel("PlayerSelection");
	}
}
