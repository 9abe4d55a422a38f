/*
 * Static master volumes that MusicManager and SoundManager multiply into every volume they set.
 */
using UnityEngine;

public class VolumeManager : MonoBehaviour
{
    public static float musicVolume = 1.0f;
    public static float effectsVolume = 1.0f;
}
