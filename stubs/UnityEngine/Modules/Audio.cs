// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource (nothing is heard; playing state follows Time.realtimeSinceStartup).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0;

        /// <summary>
        /// Unity throws for a non-positive length, channel count or frequency, while this stub
        /// accepts any values and ignores stream.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        float pitchValue = 1, pos, mark;
        bool playing, paused;
        internal int oneShots;
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute, playOnAwake = true;

        static float Now => Time.realtimeSinceStartup;
        float Pos => pos + (playing && !paused ? (Now - mark) * Math.Abs(pitchValue) : 0);
        float Length => clip != null ? clip.length : 0;

        public float pitch { get => pitchValue; set { pos = Pos; mark = Now; pitchValue = value; } }
        public float time
        {
            get { float p = Pos, l = Length; return loop && l > 0 ? p % l : Math.Min(p, l); }
            set { pos = value; mark = Now; }
        }
        public bool isPlaying => playing && !paused && clip != null && (loop || Pos < Length);

        public void Play()
        {
            if (isPlaying || Pos >= Length) pos = 0;
            mark = Now;
            playing = true;
            paused = false;
        }

        public void Stop() { playing = paused = false; pos = 0; }
        public void Pause() { if (!paused) { pos = Pos; paused = true; } }
        public void UnPause() { if (paused) { mark = Now; paused = false; } }
        /// <summary>
        /// This only counts calls, while Unity plays the clip at the source volume times
        /// volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShots++;
    }
}

namespace UnityEngine.Audio
{
    internal class AudioNamespace { }
}
