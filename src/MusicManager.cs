/*
 * Plays one background song for each MusicManager and sets its volume every frame. Start picks a
 * random song that differs from the previous pick stored in the static lastPlayedClip, unless the
 * hat dance flag swaps in that clip instead. Update eases musicVolume toward targetVolume, drops
 * to a fixed low level while paused, and restarts the song faster once when sudden death begins.
 * Every volume set here is scaled by the master music volume.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static int lastPlayedClip = 0;
    public AudioClip[] songs;
    public AudioClip hatDance;
    private bool suddenDeath = false;
    private float targetVolume = 0.25f;
    private float musicVolume = 0.25f;
    private float fadeSpeed = 0.25f;

    public void FadeOutMusic()
    {
        targetVolume = 0.0f;
    }public void FadeOutMusic(float speed)
    {
        targetVolume = 0.0f;
        fadeSpeed = speed;
    }
    void Start()
    {
        //find a new clip to play, randomly.
        int chosenClip = Random.Range(0, songs.Length);
        //if it's the same as before, advance by one (with loopback)
        if (chosenClip == lastPlayedClip)
        {
            // Example with four songs: if the last song was 2 and the roll is 2, the pick becomes
            // 3; if the last was 3 and the roll is 3, it wraps to 0. With a single song, it wraps
            // back to that same song.
            chosenClip++;
            if (chosenClip >= songs.Length)
            {
                chosenClip = 0;
            }
        }

        lastPlayedClip = chosenClip;

        GetComponent<AudioSource>().volume = musicVolume * VolumeManager.musicVolume;
        GetComponent<AudioSource>().clip = songs[chosenClip];

        if (DLS_Code.hatDanceUnlocked)
        {
            GetComponent<AudioSource>().clip = hatDance;
        }
        GetComponent<AudioSource>().Play();
    }
    private void Update()
    {
        if (musicVolume != targetVolume)
        {
            // fadeSpeed is volume change per second, so the default 0.25 fades from 0.25 to
            // silence in one second.
            musicVolume = Mathf.MoveTowards(musicVolume, targetVolume, Time.deltaTime * fadeSpeed);
        }

        if (Globals.gameManager.pauseMenuManager.paused)
        {
            GetComponent<AudioSource>().volume = 0.0666f * VolumeManager.musicVolume;
        }
        else
        {
            GetComponent<AudioSource>().volume = musicVolume * VolumeManager.musicVolume;
        }

        if (Globals.gameManager.suddenDeath && suddenDeath == false)
        {
            // The flag makes the restart happen only once, at 9/8 (1.125) pitch.
            suddenDeath = true;
            GetComponent<AudioSource>().time = 0.0f;
            GetComponent<AudioSource>().pitch = 9f / 8f;
            GetComponent<AudioSource>().Play();
        }
    }
}
