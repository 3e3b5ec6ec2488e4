// Stand-in for DOTween's extension methods: the chained settings (SetEase, SetLoops, SetDelay,
// SetAutoKill), the controls (Play, PlayBackwards, Kill) and the shortcuts that tween engine
// objects (Transform, Material, CanvasGroup, Slider).
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            t.easeCurve = null;
            return t;
        }

        /// <summary>The curve maps time fraction 0..1 to value fraction.</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.easeType = Ease.INTERNAL_Custom;
            t.easeCurve = animCurve;
            return t;
        }

        /// <summary>-1 loops for ever; 0 counts as one loop.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>With false, a finished tween stays alive so it can be played backwards.</summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Starts or resumes the tween in its current direction.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            t.Play();
            return t;
        }

        /// <summary>Runs the tween back to its start, where onRewind fires.</summary>
        public static void PlayBackwards(this Tween t)
        {
            t.PlayBackwards();
        }

        /// <summary>Stops the tween for good: no further updates or callbacks.</summary>
        public static void Kill(this Tween t)
        {
            t.Kill();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var t = TweenManager.Vector(() => target.position, v => target.position = v, endValue, duration, target);
            t.options.snapping = snapping;
            return TweenManager.Add(t);
        }

        /// <summary>Tweens only the y of the world position; the other axes stay free.</summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var t = TweenManager.Float(() => target.position.y, y =>
            {
                var p = target.position;
                p.y = y;
                target.position = p;
            }, endValue, duration, target);
            t.options.snapping = snapping;
            return TweenManager.Add(t);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var t = TweenManager.Float(() => target.localPosition.y, y =>
            {
                var p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration, target);
            t.options.snapping = snapping;
            return TweenManager.Add(t);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Add(TweenManager.Vector(() => target.localScale, v => target.localScale = v, endValue, duration, target));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Turns the transform to face the point; the end rotation is taken when the tween starts.</summary>
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            var t = TweenManager.Rotation(() => target.rotation, q => target.rotation = q, default(Quaternion), duration, target);
            t.endAtStartup = () =>
            {
                var start = target.rotation;
                target.LookAt(towards);
                var end = target.rotation;
                target.rotation = start;
                return end;
            };
            return TweenManager.Add(t);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return TweenManager.Add(TweenManager.Float(() => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration, target));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenManager.Add(TweenManager.Float(() => target.alpha, v => target.alpha = v, endValue, duration, target));
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            var t = TweenManager.Float(() => target.value, v => target.value = v, endValue, duration, target);
            t.options.snapping = snapping;
            return TweenManager.Add(t);
        }
    }
}
