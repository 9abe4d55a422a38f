/*
 * Menu music object that survives scene loads, tracks 16% of the music volume each frame and
 * destroys itself in a game or in the arena creator.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour {

    public MenuMusic() {
        
    }

    void Awake() {
        DontDestroyOnLoad(gameObject);
    }

	void Update () {
        GetComponent<AudioSource>().volume = VolumeManager.musicVolume * 0.16f;
        if (Globals.inGame || Globals.inArenaCreator) {
            //We shall self destruct!
            Destroy(gameObject);
        }
	}
}
