// Stand-in for the canvas pieces: UnityEngine.Canvas, UnityEngine.CanvasGroup and
// UnityEngine.UI.GraphicRaycaster. Nothing is drawn; CanvasGroup and GraphicRaycaster hold the state
// that decides whether the host's clicks get through (see Host.Click).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    /// <summary>Fades and blocks input for the objects under it.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1;
        [SerializeField] private bool m_BlocksRaycasts = true;

        /// <summary>Clamped to 0..1.</summary>
        public float alpha { get { return m_Alpha; } set { m_Alpha = value < 0 ? 0 : value > 1 ? 1 : value; } }

        /// <summary>False lets clicks pass through this group and everything under it.</summary>
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Lets the host's clicks reach the canvas below it; disabled, the canvas takes no clicks.</summary>
    public class GraphicRaycaster : UnityEngine.EventSystems.UIBehaviour
    {
    }
}
