/*
 * On start, destroys the shared menu music object if one is set.
 */
using UnityEngine;

public class StopMenuMusic : MonoBehaviour
{
	public static GameObject menuMusic;

	void Start()
	{
		if (menuMusic != null)
			Destroy(menuMusic);
	}
}
