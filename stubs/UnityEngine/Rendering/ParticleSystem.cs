// Stand-in for UnityEngine.ParticleSystem (engine stand-in): plays and stops by the clock, with no particles simulated.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Play-on-awake: a system plays from when it is made (or copied).
        [NonSerialized] float playStart = Time.time;
        [NonSerialized] float stopTime = Time.time;
        [NonSerialized] bool playing = true;

        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public bool enableEmission { get; set; } = true;
        public Color startColor { get; set; } = Color.white;

        public bool isPlaying { get { return playing && (loop || Time.time - playStart < duration); } }

        public void Play() { if (!isPlaying) playStart = Time.time; playing = true; }

        public void Stop()
        {
            if (!playing) return;
            stopTime = loop ? Time.time : Mathf.Min(Time.time, playStart + duration);
            playing = false;
        }

        // Alive while it emits or while the last emitted particles live on (startLifetime after emission ends).
        public bool IsAlive() { return IsAlive(true); }

        public bool IsAlive(bool withChildren)
        {
            float end = playing ? (loop ? float.PositiveInfinity : playStart + duration) : stopTime;
            if (Time.time < end + startLifetime) return true;
            if (!withChildren) return false;
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                if (child != this && child.IsAlive(false)) return true;
            return false;
        }
    }
}
