// Stand-in for DOTween Pro's DOTweenAnimation component: a tween described by serialized fields
// (set from prefab data), built when the component wakes and played at once when autoPlay is set.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType
        {
            None,
            Scale
        }

        public string id = "";
        public AnimationType animationType = AnimationType.None;
        /// <summary>What is animated: a Transform; by default this object.</summary>
        public Component target;
        public float duration = 1;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public AnimationCurve easeCurve;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool autoPlay = true;
        public bool autoKill = true;
        /// <summary>End value of a uniform Scale when endValueV3 is not used.</summary>
        public float endValueFloat;
        /// <summary>End value of Scale.</summary>
        public Vector3 endValueV3;
        public bool useFloatForScale;

        /// <summary>The built tween; null again once it has been killed.</summary>
        [System.NonSerialized]
        public Tween tween;

        private void Awake()
        {
            CreateTween();
        }

        private void OnDestroy()
        {
            if (tween != null)
                tween.Kill();
            tween = null;
        }

        private void CreateTween()
        {
            Tween t = Build();
            if (t == null)
                return;
            if (easeType == Ease.INTERNAL_Custom)
                t.SetEase(easeCurve);
            else
                t.SetEase(easeType);
            t.SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill);
            t.isPlaying = autoPlay;
            t.onKilled = () =>
            {
                if (tween == t)
                    tween = null;
            };
            tween = t;
        }

        private Tween Build()
        {
            Transform tr = target != null ? target.transform : transform;
            switch (animationType)
            {
                case AnimationType.Scale:
                    return tr.DOScale(useFloatForScale ? new Vector3(endValueFloat, endValueFloat, endValueFloat) : endValueV3, duration);
                default:
                    return null;
            }
        }

        /// <summary>Plays the tween from where it stands; a finished or killed tween stays as it is.</summary>
        public void DOPlay()
        {
            if (tween != null)
                tween.Play();
        }
    }
}
