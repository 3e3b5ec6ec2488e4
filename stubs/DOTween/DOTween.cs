// Stand-in for DOTween's static entry point (DOTween.To) and its update loop: a hidden GameObject
// with a MonoBehaviour whose Update advances every live tween by the frame's scaled delta time.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Tweens the value behind getter/setter from its value at start to endValue.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(TweenManager.Float(getter, setter, endValue, duration, null));
        }
    }

    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        internal static T Add<T>(T tween) where T : Tween
        {
            // Host.Reset destroys every object, the driver too; its tweens go with it.
            if (driver == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            // Tweens created by callbacks during this step start on the next frame.
            var now = tweens.ToArray();
            foreach (var t in now)
                t.Step(deltaTime);
            tweens.RemoveAll(t => !t.active);
        }

        internal static ValueTweener<float> Float(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, object target)
        {
            return new ValueTweener<float>(getter, setter, endValue, duration,
                (a, b, p) => a + (b - a) * p)
            {
                target = target,
                snap = (v, o) => o.Snap(v)
            };
        }

        internal static ValueTweener<Vector3> Vector(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, object target)
        {
            return new ValueTweener<Vector3>(getter, setter, endValue, duration,
                (a, b, p) => new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p))
            {
                target = target,
                snap = (v, o) => new Vector3(o.Snap(v.x), o.Snap(v.y), o.Snap(v.z))
            };
        }

        internal static ValueTweener<Quaternion> Rotation(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Quaternion endValue, float duration, object target)
        {
            return new ValueTweener<Quaternion>(getter, setter, endValue, duration,
                (a, b, p) => Quaternion.Slerp(a, b, p))
            {
                target = target
            };
        }
    }

    /// <summary>The update loop's carrier, made by TweenManager on the first tween.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
