// Stand-in for DOTween's tween objects (Tween, Tweener), its callback delegate, LoopType and the
// getter/setter delegates of DOTween.To. A tween moves one value from its start to its end over a
// duration, advanced each frame by the engine stand-in (see TweenManager).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// One running animation. Time runs forward (or backwards after PlayBackwards) through the
    /// delay, then through each loop; the value is written on every step.
    /// </summary>
    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onRewind;

        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal UnityEngine.AnimationCurve easeCurve;
        internal bool autoKill = true;

        /// <summary>Run once when the tween is killed; DOTweenAnimation drops its reference here.</summary>
        internal Action onKilled;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isBackwards;
        internal bool isComplete;
        internal bool startedUp;
        internal float elapsedDelay;
        /// <summary>Time inside the current loop, 0..duration.</summary>
        internal float position;
        internal int completedLoops;

        /// <summary>Reads the start value (and the end value where it depends on it).</summary>
        internal abstract void Startup();

        /// <summary>Writes the value at fraction p of the way from start to end (p may leave 0..1).</summary>
        internal abstract void Apply(float p);

        internal bool TargetDestroyed
        {
            get
            {
                var o = target as UnityEngine.Object;
                return !ReferenceEquals(o, null) && o == null;
            }
        }

        internal void Step(float dt)
        {
            if (!active || !isPlaying)
                return;
            if (TargetDestroyed)
            {
                Kill();
                return;
            }
            if (!isBackwards && elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                    return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            if (!startedUp)
            {
                startedUp = true;
                if (!Guard(Startup))
                    return;
            }

            bool completed = false, rewound = false;
            if (isBackwards)
            {
                position -= dt;
                while (position < 0 && completedLoops > 0)
                {
                    completedLoops--;
                    position += duration;
                }
                if (position <= 0 && completedLoops == 0)
                {
                    position = 0;
                    rewound = true;
                }
            }
            else
            {
                position += dt;
                while (position >= duration)
                {
                    if (loops >= 0 && completedLoops + 1 >= loops)
                    {
                        position = duration;
                        completed = true;
                        break;
                    }
                    if (duration <= 0)
                    {
                        position = 0;
                        break;
                    }
                    completedLoops++;
                    position -= duration;
                }
            }

            if (!Guard(ApplyPosition))
                return;
            if (rewound && active)
            {
                isPlaying = false;
                Fire(onRewind);
            }
            if (completed && active)
            {
                isComplete = true;
                isPlaying = false;
                Fire(onComplete);
                if (autoKill && active)
                    Kill();
            }
        }

        private void ApplyPosition()
        {
            float t = duration > 0 ? position / duration : 1f;
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1)
                t = 1f - t;
            float e = EaseManager.Evaluate(easeType, easeCurve, t);
            Apply(e);
        }

        /// <summary>An error in a getter or setter (its object gone) kills the tween quietly.</summary>
        private bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: a tween was killed after an error in its target: " + e);
                Kill();
                return false;
            }
        }

        private void Fire(TweenCallback callback)
        {
            if (callback == null || !active)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback: " + e);
            }
        }

        internal void Kill()
        {
            if (!active)
                return;
            active = false;
            isPlaying = false;
            var k = onKilled;
            onKilled = null;
            k?.Invoke();
        }

        internal void Play()
        {
            if (!active || isPlaying)
                return;
            if (isBackwards ? (completedLoops > 0 || position > 0) : !isComplete)
                isPlaying = true;
        }

        internal void PlayBackwards()
        {
            if (!active)
                return;
            isBackwards = true;
            if (completedLoops > 0 || position > 0)
            {
                isComplete = false;
                isPlaying = true;
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tweener of one value of type T, read through a getter and written through a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private T startValue;
        private T endValue;

        /// <summary>Computes the end value at startup instead of taking it at creation (DOLookAt).</summary>
        internal Func<T> endAtStartup;
        /// <summary>Rounds each written value when the tween was asked to snap.</summary>
        internal Func<T, SnapOptions, T> snap;
        internal SnapOptions options;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            startValue = getter();
            if (endAtStartup != null)
                endValue = endAtStartup();
        }

        internal override void Apply(float p)
        {
            T v = lerp(startValue, endValue, p);
            if (snap != null && options.snapping)
                v = snap(v, options);
            setter(v);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Options of a float or vector tween: with snapping every written value is rounded to a whole number.</summary>
    public struct SnapOptions
    {
        public bool snapping;

        public float Snap(float v)
        {
            return snapping ? (float)Math.Round(v) : v;
        }
    }
}
