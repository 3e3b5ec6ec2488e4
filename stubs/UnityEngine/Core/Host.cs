// Stand-in for the Unity engine's player loop: Host.Frame runs one frame (Start, FixedUpdate, Update,
// Invoke timers, coroutines, LateUpdate, the GUI pass, end-of-frame coroutines, pending Destroy) and
// dispatches lifecycle messages (Awake, OnEnable, OnDisable, OnDestroy) found by reflection whatever
// their access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the start or a test calls to run the engine: one call runs one frame.</summary>
    public static partial class Host
    {
        const BindingFlags InstanceAny = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<PendingDestroy> s_pendingDestroy = new List<PendingDestroy>();
        static readonly Dictionary<Type, Messages> s_messages = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        static bool s_inFrame;
        static int s_pendingScene = -1;

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        struct PendingDestroy
        {
            public Object obj;
            public float due;
        }

        sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit;
        }

        // ---- the frame ----

        /// <summary>
        /// Runs one frame of dt seconds: time, finished web requests, key input, scene load, Start of new
        /// scripts, FixedUpdate steps, Update, Invoke timers, coroutines, LateUpdate, the GUI pass,
        /// end-of-frame coroutines, then the Destroy calls that are due.
        /// </summary>
        public static void Frame(float dt)
        {
            if (s_inFrame) throw new InvalidOperationException("Host.Frame called from inside a frame");
            s_inFrame = true;
            try
            {
                Time.BeginFrame(dt);
                Input.BeginFrame();
                Networking.UnityWebRequest.PollAll();
                WWW.PollAll();

                // The requested scene index is dropped here and only Time.RestartLevel runs, so no
                // object is destroyed or created. The engine's single-mode scene load instead
                // destroys the current scene's objects, except those kept with DontDestroyOnLoad,
                // and loads the new scene.
                if (s_pendingScene >= 0)
                {
                    s_pendingScene = -1;
                    Time.RestartLevel();
                }

                RunStarts();

                int steps = Time.FixedSteps();
                for (int i = 0; i < steps; i++)
                {
                    Time.BeginFixedStep();
                    foreach (MonoBehaviour mb in s_behaviours.ToArray())
                    {
                        MethodInfo m = MessagesOf(mb.GetType()).FixedUpdate;
                        if (m != null && IsRunning(mb)) Call(mb, m);
                    }
                    Time.EndFixedStep();
                }

                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                {
                    MethodInfo m = MessagesOf(mb.GetType()).Update;
                    if (m != null && IsRunning(mb)) Call(mb, m);
                }

                RunInvokes();
                ResumeCoroutines(false);

                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                {
                    MethodInfo m = MessagesOf(mb.GetType()).LateUpdate;
                    if (m != null && IsRunning(mb)) Call(mb, m);
                }

                RunGUIPass();
                ResumeCoroutines(true);
                RunPendingDestroy();
                s_behaviours.RemoveAll(b => b.m_destroyed);
                s_objects.RemoveAll(g => g.m_destroyed);
            }
            finally
            {
                s_inFrame = false;
            }
        }

        /// <summary>Makes Input.GetKeyDown(key) true during the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>
        /// Sets Application.persistentDataPath and streamingAssetsPath. PlayerPrefs are read again
        /// from the new persistentDataPath.
        /// </summary>
        public static void SetPaths(string persistentDataPath, string streamingAssetsPath)
        {
            Application.s_persistentDataPath = persistentDataPath;
            Application.s_streamingAssetsPath = streamingAssetsPath;
            PlayerPrefs.Forget();
        }

        /// <summary>Sets Application.dataPath (the player's data folder; by default the program's own folder).</summary>
        public static void SetDataPath(string dataPath)
        {
            Application.s_dataPath = dataPath.TrimEnd('/', '\\');
        }

        /// <summary>Sends OnApplicationQuit to every live script, as the engine does when the player quits.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent here, and objects stay alive afterwards. When the
            // engine's player quits, it also sends OnDisable and OnDestroy to the scripts after
            // OnApplicationQuit.
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                MethodInfo m = MessagesOf(mb.GetType()).OnApplicationQuit;
                if (m != null && !mb.m_destroyed && mb.m_awakeCalled) Call(mb, m);
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Destroys every live object at once (their OnDisable/OnDestroy run) and clears coroutines,
        /// Invoke timers, pending destroys, time, input and the PlayerPrefs cache. Bundle files may be
        /// loaded again afterwards; bundles already loaded stay usable by whoever holds them.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go);
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_pendingStart.Clear();
            foreach (Coroutine c in s_coroutines) c.m_done = true;
            s_coroutines.Clear();
            s_invokes.Clear();
            s_pendingDestroy.Clear();
            s_pendingScene = -1;
            s_inFrame = false;
            s_runningStarts = false;
            Networking.UnityWebRequest.ForgetAll();
            WWW.ForgetAll();
            AssetBundle.ForgetLoaded();
            Resources.Forget();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Forget();
            ResetGUIPass();
        }

        /// <summary>The immediate-mode GUI pass (OnGUI), after LateUpdate; implemented by the GUI part of the stand-in.</summary>
        static partial void RunGUIPass();

        /// <summary>Forgets GUI input not yet taken, for Reset; implemented by the GUI part of the stand-in.</summary>
        static partial void ResetGUIPass();

        // ---- registry ----

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed) yield return go;
            }
        }

        internal static void RequestSceneLoad(int index) { s_pendingScene = index; }

        // ---- lifecycle ----

        static Messages MessagesOf(Type type)
        {
            if (!s_messages.TryGetValue(type, out Messages m))
            {
                m = new Messages
                {
                    Awake = FindMessage(type, "Awake"),
                    OnEnable = FindMessage(type, "OnEnable"),
                    Start = FindMessage(type, "Start"),
                    Update = FindMessage(type, "Update"),
                    LateUpdate = FindMessage(type, "LateUpdate"),
                    FixedUpdate = FindMessage(type, "FixedUpdate"),
                    OnDisable = FindMessage(type, "OnDisable"),
                    OnDestroy = FindMessage(type, "OnDestroy"),
                    OnApplicationQuit = FindMessage(type, "OnApplicationQuit"),
                };
                s_messages[type] = m;
            }
            return m;
        }

        /// <summary>The most derived parameterless instance method of that name, of any access, below MonoBehaviour or ScriptableObject.</summary>
        static MethodInfo FindMessage(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(InstanceAny))
                {
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) return m;
                }
            }
            return null;
        }

        /// <summary>A parameterless instance method of that name, of any access, for SendMessage, Invoke or StartCoroutine(string).</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            // Only parameterless methods are matched. The engine's SendMessage can also call a
            // method that takes one parameter when a value is passed.
            var key = (type, name);
            if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(InstanceAny))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == 0)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        /// <summary>Calls a lifecycle method; an exception is logged like the engine does, not thrown.</summary>
        static object Call(object target, MethodInfo m)
        {
            try
            {
                return m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        /// <summary>Calls a parameterless method of that name on a plain object (ScriptableObject messages).</summary>
        internal static void CallMessage(object target, string name)
        {
            MethodInfo m = FindMessage(target.GetType(), name);
            if (m != null) Call(target, m);
        }

        static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_startCalled && mb.m_onEnableCalled;
        }

        /// <summary>A component's object became active in the hierarchy (or it was added to an active one).</summary>
        internal static void OnComponentActivated(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_destroyed) return;
            if (!s_behaviours.Contains(mb)) s_behaviours.Add(mb);
            Messages msgs = MessagesOf(mb.GetType());
            if (!mb.m_awakeCalled)
            {
                mb.m_awakeCalled = true;
                if (msgs.Awake != null) Call(mb, msgs.Awake);
                if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
            }
            if (mb.m_enabled && !mb.m_onEnableCalled) Enable(mb, msgs);
        }

        static void Enable(MonoBehaviour mb, Messages msgs)
        {
            mb.m_onEnableCalled = true;
            if (!mb.m_startCalled && !s_pendingStart.Contains(mb)) s_pendingStart.Add(mb);
            if (msgs.OnEnable != null) Call(mb, msgs.OnEnable);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_onEnableCalled) return;
            mb.m_onEnableCalled = false;
            MethodInfo m = MessagesOf(mb.GetType()).OnDisable;
            if (m != null) Call(mb, m);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.m_destroyed || mb.m_gameObject == null || !mb.m_gameObject.m_live) return;
            if (!mb.m_gameObject.activeInHierarchy || !mb.m_awakeCalled) return;
            if (mb.m_enabled)
            {
                if (!mb.m_onEnableCalled) Enable(mb, MessagesOf(mb.GetType()));
            }
            else
            {
                Disable(mb);
            }
        }

        /// <summary>go's activeInHierarchy changed: OnEnable (with Awake first) or OnDisable through its hierarchy.</summary>
        internal static void OnHierarchyActiveChanged(GameObject go, bool active)
        {
            if (!go.m_live) return;
            if (active) Activate(go);
            else Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (go.m_destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                OnComponentActivated(c);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf) Activate(child.m_gameObject);
            }
        }

        static void Deactivate(GameObject go)
        {
            if (go.m_destroyed) return;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_destroyed)
                {
                    Disable(mb);
                    StopCoroutines(mb, co => true);
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf) Deactivate(child.m_gameObject);
            }
        }

        /// <summary>
        /// Calls Start on the scripts enabled since the last frame began. A frame does this before any
        /// Update; UI input (Host.Click and the like) may call it first too, since in the engine input is
        /// handled inside a frame, after those Starts.
        /// </summary>
        internal static void RunStarts()
        {
            if (s_runningStarts) return;
            s_runningStarts = true;
            try
            {
                RunStartRounds();
            }
            finally
            {
                s_runningStarts = false;
            }
        }

        static bool s_runningStarts;

        static void RunStartRounds()
        {
            for (int round = 0; round < 100 && s_pendingStart.Count > 0; round++)
            {
                MonoBehaviour[] batch = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.m_destroyed || mb.m_startCalled || !mb.m_onEnableCalled) continue;
                    mb.m_startCalled = true;
                    MethodInfo m = MessagesOf(mb.GetType()).Start;
                    if (m == null) continue;
                    object result = Call(mb, m);
                    if (result is IEnumerator routine && !mb.m_destroyed) StartCoroutine(mb, routine);
                }
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            s_pendingDestroy.Add(new PendingDestroy { obj = obj, due = Time.time + Math.Max(0, t) });
        }

        static void RunPendingDestroy()
        {
            if (s_pendingDestroy.Count == 0) return;
            PendingDestroy[] due = s_pendingDestroy.FindAll(p => p.due <= Time.time).ToArray();
            s_pendingDestroy.RemoveAll(p => p.due <= Time.time);
            foreach (PendingDestroy p in due) DestroyNow(p.obj);
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy of scripts that were awake, children first destroyed with their parent.</summary>
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
                DestroyHierarchy(go);
                go.m_transform.m_parent = null;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.m_gameObject?.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyHierarchy(GameObject go)
        {
            if (go.m_destroyed) return;
            if (go.m_live && go.activeInHierarchy) Deactivate(go);
            foreach (Transform child in go.m_transform.m_children.ToArray()) DestroyHierarchy(child.m_gameObject);
            // The Transform goes last: scripts still reach their transform in OnDestroy.
            foreach (Component c in go.m_components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
            DestroyComponent(go.m_transform);
            go.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                StopCoroutines(mb, co => true);
                CancelInvokes(mb, null);
                if (mb.m_awakeCalled)
                {
                    MethodInfo m = MessagesOf(mb.GetType()).OnDestroy;
                    if (m != null) Call(mb, m);
                }
            }
            c.m_destroyed = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            s_invokes.Add(new InvokeEntry { target = target, method = method, due = Time.time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            s_invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.due > Time.time || !s_invokes.Contains(e)) continue;
                if (e.target.m_destroyed)
                {
                    s_invokes.Remove(e);
                    continue;
                }
                s_invokes.Remove(e);
                MethodInfo m = FindMethod(e.target.GetType(), e.method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                Call(e.target, m);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.m_live || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_owner == (object)owner && !co.m_done && which(co)) Finish(co);
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            s_coroutines.Remove(co);
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.m_done) return;
                if (co.m_owner.m_destroyed)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_done) return;
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                co.m_waitFrame = Time.frameCount;
                co.m_kind = WaitKind.NextFrame;
                co.m_waitCoroutine = null;
                co.m_waitOperation = null;
                switch (current)
                {
                    case Coroutine other:
                        if (other.m_done) continue;
                        co.m_kind = WaitKind.Coroutine;
                        co.m_waitCoroutine = other;
                        return;
                    case WaitForSeconds seconds:
                        co.m_kind = WaitKind.Seconds;
                        co.m_until = Time.time + seconds.m_seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.m_kind = WaitKind.EndOfFrame;
                        return;
                    case AsyncOperation op:
                        co.m_kind = WaitKind.Operation;
                        co.m_waitOperation = op;
                        return;
                    case IEnumerator nested:
                        co.m_stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_kind)
            {
                case WaitKind.Coroutine: return co.m_waitCoroutine.m_done;
                case WaitKind.Seconds: return Time.time >= co.m_until;
                case WaitKind.Operation: return co.m_waitOperation.isDone;
                case WaitKind.EndOfFrame: return false;
                default: return true;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed)
                {
                    Finish(co);
                    continue;
                }
                if (endOfFrame)
                {
                    if (co.m_kind != WaitKind.EndOfFrame) continue;
                }
                else if (co.m_kind == WaitKind.EndOfFrame || co.m_waitFrame >= Time.frameCount || !Ready(co))
                {
                    continue;
                }
                Step(co);
            }
        }
    }

    internal enum WaitKind
    {
        NextFrame,
        Seconds,
        EndOfFrame,
        Coroutine,
        Operation,
    }

    /// <summary>Base of what a coroutine can yield to wait for.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal WaitKind m_kind;
        internal int m_waitFrame;
        internal float m_until;
        internal Coroutine m_waitCoroutine;
        internal AsyncOperation m_waitOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            m_owner = owner;
            m_stack.Push(root);
        }
    }

    /// <summary>Waits the given number of scaled seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    /// <summary>Waits until the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A yield instruction that waits while keepWaiting is true (checked once per frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }

        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    /// <summary>An operation that finishes later; a coroutine yielding it waits until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone is offered. The engine's AsyncOperation also has progress, priority,
        /// allowSceneActivation and a completed event.
        /// </summary>
        internal bool m_isDone;

        public bool isDone { get { return m_isDone; } }
    }
}
