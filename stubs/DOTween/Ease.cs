// Stand-in for DOTween's Ease enum and its easing formulas (linear, out-quad and a custom curve).

namespace DG.Tweening
{
    /// <summary>The eases in use, in DOTween's order (their numbers are not DOTween's).</summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        INTERNAL_Custom
    }

    internal static class EaseManager
    {
        /// <summary>Eased fraction for time fraction t (0..1); a custom curve wins when set.</summary>
        internal static float Evaluate(Ease ease, UnityEngine.AnimationCurve curve, float t)
        {
            if (ease == Ease.INTERNAL_Custom && curve != null)
                return curve.Evaluate(t);
            switch (ease)
            {
                case Ease.Linear: return t;
                default: // OutQuad, and Unset meaning the default ease
                    return -t * (t - 2f);
            }
        }
    }
}
