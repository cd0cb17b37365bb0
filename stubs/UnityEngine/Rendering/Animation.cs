// Stand-in for UnityEngine.Animation (legacy), AnimationCurve and Keyframe (engine stand-in): an Animation only knows it plays; a curve evaluates linearly between its keys.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
    }

    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
        public float time { get; set; }
        public float value { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] keyArray;

        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys { get { return (Keyframe[])keyArray.Clone(); } set { keyArray = value.OrderBy(k => k.time).ToArray(); } }

        // Clamped before the first key and after the last, as Unity's default wrap mode.
        public float Evaluate(float time)
        {
            if (keyArray.Length == 0) return 0f;
            if (time <= keyArray[0].time) return keyArray[0].value;
            for (int i = 1; i < keyArray.Length; i++)
            {
                Keyframe a = keyArray[i - 1], b = keyArray[i];
                if (time <= b.time) return b.time > a.time ? Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time)) : b.value;
            }
            return keyArray[keyArray.Length - 1].value;
        }
    }
}
