// Stand-in for the engine's UI input: how the host (the start or a test) clicks and presses UI
// objects. A click goes where Unity's event system would send it: to the object itself or, when it
// has no handler, to the nearest parent with one; and only when the object and its parents are
// active, no parent CanvasGroup stops raycasts and no parent GraphicRaycaster is disabled.
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>
        /// Clicks a UI object: an enabled, interactable Button raises onClick, a Toggle flips isOn,
        /// then every IPointerClickHandler on the object (EventTrigger included) gets OnPointerClick.
        /// Returns whether anything took the click.
        /// </summary>
        public static bool Click(GameObject go)
        {
            GameObject target = FindPointerTarget(go, c => c is Button || c is Toggle || c is IPointerClickHandler);
            if (target == null) return false;

            bool taken = false;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!IsLive(c)) continue;
                Button button = c as Button;
                if (button != null && button.interactable)
                {
                    button.onClick.Invoke();
                    taken = true;
                }
                Toggle toggle = c as Toggle;
                if (toggle != null && toggle.interactable)
                {
                    toggle.isOn = !toggle.isOn;
                    taken = true;
                }
            }
            foreach (Component c in target.GetComponents<Component>())
            {
                IPointerClickHandler handler = c as IPointerClickHandler;
                if (handler == null || !IsLive(c)) continue;
                handler.OnPointerClick(new PointerEventData { eligibleForClick = true });
                taken = true;
            }
            return taken;
        }

        /// <summary>Presses the pointer on a UI object: every IPointerDownHandler there gets OnPointerDown.</summary>
        public static bool PointerDown(GameObject go)
        {
            GameObject target = FindPointerTarget(go, c => c is IPointerDownHandler);
            if (target == null) return false;
            bool taken = false;
            foreach (Component c in target.GetComponents<Component>())
            {
                IPointerDownHandler handler = c as IPointerDownHandler;
                if (handler == null || !IsLive(c)) continue;
                handler.OnPointerDown(new PointerEventData { eligibleForClick = true });
                taken = true;
            }
            return taken;
        }

        /// <summary>Releases the pointer on a UI object: every IPointerUpHandler there gets OnPointerUp.</summary>
        public static bool PointerUp(GameObject go)
        {
            GameObject target = FindPointerTarget(go, c => c is IPointerUpHandler);
            if (target == null) return false;
            bool taken = false;
            foreach (Component c in target.GetComponents<Component>())
            {
                IPointerUpHandler handler = c as IPointerUpHandler;
                if (handler == null || !IsLive(c)) continue;
                handler.OnPointerUp(new PointerEventData());
                taken = true;
            }
            return taken;
        }

        /// <summary>A component that is not destroyed and, if it can be disabled, enabled.</summary>
        private static bool IsLive(Component c)
        {
            if (c == null) return false;
            Behaviour b = c as Behaviour;
            return b == null || b.enabled;
        }

        /// <summary>
        /// The object a pointer event on go reaches; first, as in a frame, the scripts enabled since the
        /// last frame get their Start (a panel wires its buttons there).: go or its nearest parent with a live component
        /// matching isHandler. Null when go is inactive or destroyed, when a CanvasGroup above it
        /// stops raycasts, when a GraphicRaycaster above it is disabled, or when nothing handles it.
        /// </summary>
        private static GameObject FindPointerTarget(GameObject go, System.Func<Component, bool> isHandler)
        {
            RunStarts();
            if (go == null || !go.activeInHierarchy) return null;
            GameObject target = null;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    if (c == null) continue;
                    CanvasGroup group = c as CanvasGroup;
                    if (group != null && group.enabled && !group.blocksRaycasts) return null;
                    GraphicRaycaster raycaster = c as GraphicRaycaster;
                    if (raycaster != null && !raycaster.enabled) return null;
                    if (target == null && IsLive(c) && isHandler(c)) target = t.gameObject;
                }
            }
            return target;
        }
    }
}
