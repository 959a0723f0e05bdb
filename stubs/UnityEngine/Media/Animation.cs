// Stand-in for UnityEngine animation (engine, not rebuilt): curves, an Animator that records its parameters, state behaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keyframes here hold no tangents, unlike Unity's, so curves built from them can only
    /// interpolate linearly.
    /// </summary>
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // Linear between keys, clamped to the first and last key.
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; set; }
    }

    public class Animator : Behaviour
    {
        // Every trigger set, in order (there is no controller to consume them).
        [NonSerialized] public List<string> triggers = new List<string>();
        [NonSerialized] private Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public void SetTrigger(string name) { triggers.Add(name); }

        public void SetFloat(string name, float value) { m_floats[name] = value; }

        /// <summary>
        /// Any name is stored, a bool as 1 or 0, where Unity needs a parameter defined in a
        /// controller.
        /// </summary>
        public void SetBool(string name, bool value) { m_floats[name] = value ? 1f : 0f; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
