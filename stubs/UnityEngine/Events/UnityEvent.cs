// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent, the event the UI components
// raise. Only listeners added at run time exist here, and they belong to one component: an
// instantiated copy of a prefab starts with an empty event.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private object owner;

        /// <summary>
        /// The owner's event: the one in the field if it is the owner's, else a fresh one. A field
        /// copied from another component (by Instantiate) is replaced, so listeners never cross copies.
        /// </summary>
        internal static T Own<T>(ref T field, object owner) where T : UnityEventBase, new()
        {
            if (field == null || (field.owner != null && field.owner != owner)) field = new T();
            field.owner = owner;
            return field;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> listeners;

        public void AddListener(UnityAction call)
        {
            if (listeners == null) listeners = new List<UnityAction>();
            listeners.Add(call);
        }

        /// <summary>Calls every listener in the order added; one added during the call waits for the next.</summary>
        public void Invoke()
        {
            if (listeners == null) return;
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> listeners;

        public void AddListener(UnityAction<T0> call)
        {
            if (listeners == null) listeners = new List<UnityAction<T0>>();
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            if (listeners == null) return;
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}
