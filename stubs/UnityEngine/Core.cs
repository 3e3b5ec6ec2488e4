// Stand-in for the Unity engine's core object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, ScriptableObject). Objects are "live" when created at run time or
// instantiated; prefabs read from a bundle are not live until instantiated. Lifecycle messages,
// frames and coroutines are run by Host (Core/Host.cs); Transform is in Core/Transform.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed object compares equal to null.</summary>
    public partial class Object
    {
        static int s_nextInstanceId;

        readonly int m_instanceId = System.Threading.Interlocked.Increment(ref s_nextInstanceId);
        string m_name = "";
        internal bool m_destroyed;

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName() { return m_name; }
        internal virtual void SetObjectName(string value) { m_name = value ?? ""; }

        static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_destroyed; }
        public override int GetHashCode() { return m_instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal void ThrowIfDestroyed()
        {
            if (m_destroyed)
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        // ---- creation and destruction ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, true, position, rotation);
        }

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>Destroys the object at the end of the first frame at least t (scaled) seconds from now.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Host.QueueDestroy(obj, t);
        }

        /// <summary>Destroys the object at once.</summary>
        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            Host.DestroyNow(obj);
        }

        /// <summary>Nothing to do: scene loads here unload no object, so every object already survives them.</summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    /// <summary>A part of a GameObject.</summary>
    public partial class Component : Object
    {
        internal GameObject m_gameObject;

        internal override string GetObjectName() { return m_gameObject != null ? m_gameObject.name : base.GetObjectName(); }

        internal override void SetObjectName(string value)
        {
            if (m_gameObject != null) m_gameObject.name = value;
            else base.SetObjectName(value);
        }

        public GameObject gameObject
        {
            get
            {
                ThrowIfDestroyed();
                return m_gameObject;
            }
        }

        public Transform transform
        {
            get
            {
                ThrowIfDestroyed();
                return m_gameObject.transform;
            }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public partial class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                Host.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && m_gameObject != null && !m_destroyed && m_gameObject.activeInHierarchy; }
        }
    }

    /// <summary>A script component: lifecycle messages, coroutines and Invoke.</summary>
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_awakeCalled;
        internal bool m_onEnableCalled;
        internal bool m_startCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return Host.StartCoroutine(this, routine);
        }

        /// <summary>Starts the coroutine method of that name (of any access) on this script.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Host.FindMethod(GetType(), methodName);
            if (method == null || !(method.Invoke(this, null) is IEnumerator routine))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Host.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines() { Host.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
    }

    /// <summary>A data asset that is not attached to a GameObject.</summary>
    public partial class ScriptableObject : Object
    {

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Host.CallMessage(so, "Awake");
            Host.CallMessage(so, "OnEnable");
            return so;
        }
    }

    /// <summary>A node of the scene: a name, an active flag, a Transform and other components.</summary>
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        /// <summary>False for a prefab read from a bundle: such objects get no lifecycle until instantiated.</summary>
        internal bool m_live;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true, false) { }

        internal GameObject(string name, bool live, bool rect)
        {
            base.SetObjectName(name);
            m_live = live;
            Transform tr = rect ? new RectTransform() : new Transform();
            tr.m_gameObject = this;
            m_transform = tr;
            m_components.Add(tr);
            if (live) Host.Register(this);
        }

        public Transform transform
        {
            get
            {
                ThrowIfDestroyed();
                return m_transform;
            }
        }

        /// <summary>
        /// Any int is stored here, whereas Unity's layer setter accepts only 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer { get; set; }

        /// <summary>The tag; "Untagged" unless a prefab gives one ("tag" in the bundle JSON).</summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// A plain string comparison, so a tag not defined in the project simply compares false;
        /// Unity logs an error for such a tag in CompareTag, and its tag setter throws when one is
        /// assigned.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf || m_destroyed) return false;
                Transform p = m_transform.m_parent;
                return p == null || p.m_gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            ThrowIfDestroyed();
            if (m_activeSelf == value) return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            bool after = activeInHierarchy;
            if (before != after) Host.OnHierarchyActiveChanged(this, after);
        }

        // ---- components ----

        internal static bool Matches(Component c, Type type) { return !c.m_destroyed && type.IsInstanceOfType(c); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        /// <summary>
        /// A type that is neither a Component nor an interface just matches nothing here and gives
        /// null, whereas Unity's GetComponent(Type) throws an ArgumentException for it.
        /// </summary>
        public Component GetComponent(Type type)
        {
            ThrowIfDestroyed();
            foreach (Component c in m_components)
            {
                if (Matches(c, type)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            ThrowIfDestroyed();
            List<T> result = new List<T>();
            foreach (Component c in m_components.ToArray())
            {
                if (Matches(c, typeof(T))) result.Add((T)(object)c);
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            ThrowIfDestroyed();
            if (!includeInactive && !activeInHierarchy) return null;
            Component own = GetComponent(type);
            if (own != null) return own;
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                Component c = child.m_gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive)) result.Add((T)(object)c);
            return result.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            ThrowIfDestroyed();
            List<Component> result = new List<Component>();
            CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_components)
            {
                if (Matches(c, type)) result.Add(c);
            }
            foreach (Transform child in m_transform.m_children)
            {
                child.m_gameObject.CollectInChildren(type, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T), false); }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            ThrowIfDestroyed();
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                GameObject go = t.m_gameObject;
                if (!includeInactive && !go.activeInHierarchy) continue;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// Adds a component; on a live active object its Awake and OnEnable run before this returns.
        /// Adding a RectTransform replaces the Transform.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            ThrowIfDestroyed();
            if (componentType == typeof(Transform)) return m_transform;
            if (componentType == typeof(RectTransform))
            {
                if (!(m_transform is RectTransform)) ReplaceTransform(new RectTransform());
                return m_transform;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add a component of type '" + componentType.Name + "'");
                return null;
            }
            // No [RequireComponent] or [DisallowMultipleComponent] attribute is honoured here:
            // Unity adds the required components first and refuses a second component of a type
            // that disallows it, while this stub only adds the one asked for.
            Component c = AddComponentInternal(componentType);
            if (m_live && activeInHierarchy) Host.OnComponentActivated(c);
            return c;
        }

        internal Component AddComponentInternal(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            return c;
        }

        internal void ReplaceTransform(Transform replacement)
        {
            Transform old = m_transform;
            replacement.m_gameObject = this;
            replacement.m_localPosition = old.m_localPosition;
            replacement.m_localRotation = old.m_localRotation;
            replacement.m_localScale = old.m_localScale;
            replacement.m_parent = old.m_parent;
            if (old.m_parent != null)
            {
                int index = old.m_parent.m_children.IndexOf(old);
                old.m_parent.m_children[index] = replacement;
            }
            foreach (Transform child in old.m_children)
            {
                child.m_parent = replacement;
                replacement.m_children.Add(child);
            }
            old.m_children.Clear();
            m_components[m_components.IndexOf(old)] = replacement;
            m_transform = replacement;
            old.m_destroyed = true;
        }

        // ---- messages and lookup ----

        /// <summary>
        /// Calls the method of that name (of any access, without parameters) on every script of this
        /// object, unless the object is inactive; logs an error when no script has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            ThrowIfDestroyed();
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in m_components.ToArray())
                {
                    if (c.m_destroyed || !(c is MonoBehaviour)) continue;
                    MethodInfo m = Host.FindMethod(c.GetType(), methodName);
                    if (m == null) continue;
                    received = true;
                    try
                    {
                        m.Invoke(c, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                }
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// The first active live object with that name; a name with '/' is a path from a root object
        /// ("/a/b" or "a/b").
        /// </summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in Host.LiveObjects())
                {
                    if (go.m_transform.m_parent != null || go.name != first) continue;
                    Transform t = rest == null ? go.m_transform : go.m_transform.Find(rest);
                    if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
                }
                return null;
            }
            foreach (GameObject go in Host.LiveObjects())
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }
}
