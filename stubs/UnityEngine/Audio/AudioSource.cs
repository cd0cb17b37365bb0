// Stand-in for UnityEngine.AudioSource (engine stand-in): keeps the clip, whether it plays and what PlayOneShot played; plays nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    // A sound plays for its clip's length in unscaled time (pitch ignored), a looping clip until Stop;
    // playOnAwake is kept but starts nothing, as the stand-in sends no messages to non-scripts.
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt, pendingTime;
        [NonSerialized] readonly List<float> oneShotEnds = new List<float>();
        [NonSerialized] readonly List<AudioClip> oneShots = new List<AudioClip>();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>Host side: the clips PlayOneShot played on this source, oldest first.</summary>
        public IReadOnlyList<AudioClip> OneShotsPlayed { get { return oneShots; } }

        static float Now { get { return Time.unscaledTime; } }

        bool ClipPlays { get { return playing && clip != null && (loop || Now - startedAt < clip.length); } }

        public bool isPlaying { get { return ClipPlays || oneShotEnds.Any(end => end > Now); } }

        public float time
        {
            get
            {
                if (!ClipPlays) return pendingTime;
                float t = Now - startedAt;
                return loop && clip.length > 0f ? t % clip.length : t;
            }
            set { if (ClipPlays) startedAt = Now - value; else pendingTime = value; }
        }

        public int timeSamples
        {
            get { return clip == null ? 0 : (int)(time * clip.frequency); }
            set { if (clip != null && clip.frequency > 0) time = (float)value / clip.frequency; }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startedAt = Now - pendingTime;
            pendingTime = 0f;
        }

        public void Stop()
        {
            playing = false;
            pendingTime = 0f;
            oneShotEnds.Clear();
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            oneShots.Add(clip);
            oneShotEnds.Add(Now + clip.length);
        }
    }

    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        /// <summary>Host side as in the engine: a clip of lengthSamples samples per channel, holding no sound.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }
}
