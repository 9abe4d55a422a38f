/*
 * Each frame sets the audio source to its starting volume times the global music volume.
 */
using UnityEngine;

public class MenuMusicEffectsVolume : MonoBehaviour
{
	float startingVolume;

	void Start()
	{
		startingVolume = GetComponent<AudioSource>().volume;
	}

	void Update()
	{
		GetComponent<AudioSource>().volume = startingVolume * VolumeManager.musicVolume;
	}
}
