// Stand-in for UnityEngine.Animator (engine stand-in): keeps its parameters and a current state per layer,
// which Play (and the host or a test, where a clip would end) set. Nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + stateName); } }
        public int shortNameHash { get { return Animator.StringToHash(stateName ?? ""); } }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return stateName != null && (name == stateName || name == "Base Layer." + stateName); }
    }

    // No transition ever runs, so its names hash to 0.
    public struct AnimatorTransitionInfo
    {
        public int userNameHash { get { return 0; } }
    }

    public class RuntimeAnimatorController : Object { }

    public class Avatar : Object { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, string> states = new Dictionary<int, string>();
        readonly Dictionary<int, float> stateStart = new Dictionary<int, float>();

        public bool logWarnings { get; set; } = true;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetTrigger(int id) { parameters[id.ToString()] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public bool GetBool(int id) { return GetBool(id.ToString()); }
        /// <summary>Whether a trigger is set and not yet reset; for the host and tests.</summary>
        public bool IsTriggerSet(string name) { return GetBool(name); }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            layer = layer < 0 ? 0 : layer;
            states[layer] = stateName;
            stateStart[layer] = Time.time - normalizedTime;
        }

        // The hash of the current state (full path or short name) plays that state again.
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            AnimatorStateInfo current = GetCurrentAnimatorStateInfo(layer < 0 ? 0 : layer);
            Play(stateNameHash == current.fullPathHash || stateNameHash == current.shortNameHash ? current.stateName : stateNameHash.ToString(), layer, normalizedTime);
        }
        public bool IsInTransition(int layerIndex) { return false; }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
        public void Rebind() { states.Clear(); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            states.TryGetValue(layerIndex, out string state);
            stateStart.TryGetValue(layerIndex, out float start);
            return new AnimatorStateInfo { stateName = state, normalizedTime = Time.time - start };
        }
    }
}
