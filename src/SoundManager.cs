/*
 * Plays one-shot sound effects through a fixed pool of AudioSources taken from this object's
 * children at Awake. Each source has a countdown timer that Update lowers by game time.
 * CreateSound claims the first source whose timer has run out, sets its clip, pitch and volume
 * (scaled by the master effects volume), plays it and sets the timer to the clip's length.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
    public AudioClip bumperSound;
    public AudioClip shootSound;
    public AudioClip wallBounceSound;
    public AudioClip chargeSound;
    public AudioClip boostSound;
    public AudioClip thrustSound;
    public AudioClip thrustHitSound;
    public AudioClip splatSound;
    public AudioClip beepCountdown;
    public AudioClip cheeringGoalSound, cheeringGoalSound2;
    public AudioClip[] cheeringOoohSounds;
    public AudioClip cheeringBooSound;
    public AudioClip cheeringAwwSound;
    public AudioClip whistleSound;
    public AudioClip fireworkSound;
    public AudioClip buzzerSound;

    private int currentAudioSource;
    private AudioSource[] audioSources;
    private float[] audioTimers;

    private void Awake()
    {
        audioSources = new AudioSource[transform.childCount];
        for (int i = 0; i < transform.childCount; ++i)
        {
            audioSources[i] = transform.GetChild(i).gameObject.GetComponent<AudioSource>();
        }
        audioTimers = new float[transform.childCount];
        for (int i = 0; i < transform.childCount; ++i)
        {
            audioTimers[i] = 0f;
        }
    }
    private void Update()
    {
        for(int i = 0; i < transform.childCount; ++i)
        {
            if(audioTimers[i] > 0f)
            {
                audioTimers[i] -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// If every source is still busy, nothing plays and null is returned, so callers must allow for
    /// a null result. Example: with four children and sources 0 and 1 busy, source 2 is used.
    /// </summary>
    public AudioSource CreateSound(AudioClip clip, float lifetime, float volume = 1f, float pitch = 1f, bool reverb = true, Vector3 position = new Vector3())
    {
        for (int i = 0; i < audioSources.Length; ++i)
        {
            if (audioTimers[i] <= 0)
            {
                audioSources[i].clip = clip;
                audioSources[i].pitch = pitch;                
                audioSources[i].volume = volume * VolumeManager.effectsVolume;
                audioSources[i].Play();
                audioTimers[i] = clip.length;
                return audioSources[i];
            }
        }
        return null;
    }
}
