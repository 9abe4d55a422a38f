/*
 * Starts the attached AudioSource at half of VolumeManager.musicVolume.
 */
using UnityEngine;

public class ArenaCreatorMusic : MonoBehaviour
{
    void Start()
    {
        GetComponent<AudioSource>().volume = VolumeManager.musicVolume * 0.5f;
        GetComponent<AudioSource>().Play();
    }
}
