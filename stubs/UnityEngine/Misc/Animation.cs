// Stand-in for the engine's animation classes: Animator, Animation, AnimationClip, AnimationCurve and
// Keyframe. No animation runs; the Animator remembers which state it was told to play, and
// AnimationCurve evaluates its keys as Unity does.
using System;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_FullPath;

        internal AnimatorStateInfo(int fullPathHash) { m_FullPath = fullPathHash; }

        public int fullPathHash { get { return m_FullPath; } }
    }

    /// <summary>Drives an animation state machine; here parameters are accepted and no state machine runs.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] private int[] layerStates = new int[1];

        public AnimatorUpdateMode updateMode { get; set; }

        public void SetTrigger(string name) { }
        public void SetFloat(string name, float value) { }
        public void SetInteger(string name, int value) { }
        public void SetLayerWeight(int layerIndex, float weight) { }

        /// <summary>Makes the state with this hash the current one of the layer (0 if -1 is given).</summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (layer < 0) layer = 0;
            if (layerStates == null) layerStates = new int[layer + 1];
            if (layer >= layerStates.Length) Array.Resize(ref layerStates, layer + 1);
            layerStates[layer] = stateNameHash;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            int hash = layerStates != null && layerIndex >= 0 && layerIndex < layerStates.Length ? layerStates[layerIndex] : 0;
            return new AnimatorStateInfo(hash);
        }
    }

    public class AnimationClip : Object
    {
        public AnimationClip() { }

        /// <summary>Poses the object at this time of the clip; clips hold no curves here, so nothing moves.</summary>
        public void SampleAnimation(GameObject go, float time) { }
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField] private AnimationClip m_Animation;

        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0, 0) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    /// <summary>
    /// A curve through keys sorted by time: cubic Hermite between neighbours using their tangents,
    /// clamped to the first and last key outside them.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            Keyframe last = keys[keys.Length - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (keys[i].time < time) i++;
            Keyframe k0 = keys[i - 1], k1 = keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float s = (time - k0.time) / dt;
            float s2 = s * s, s3 = s2 * s;
            float h00 = 2 * s3 - 3 * s2 + 1;
            float h10 = s3 - 2 * s2 + s;
            float h01 = -2 * s3 + 3 * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }
    }
}
