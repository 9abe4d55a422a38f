using UnityEngine;

public class MenuSoundEffectsVolume : MonoBehaviour {

    float startingVolume;

    // Use this for initialization
    void Start() {
        startingVolume = GetComponent<AudioSource>().volume;
    }

    // Update is called once per frame
    void Update() {
        // Scales the volume set on the AudioSource at start by the global effects setting, so 0.5
        // start and 0.4 setting plays at 0.2.
        GetComponent<AudioSource>().volume = startingVolume * VolumeManager.effectsVolume;
    }
}
