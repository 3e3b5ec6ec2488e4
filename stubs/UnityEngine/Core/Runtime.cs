// Stand-in for the Unity engine's runtime services: Time, Application, Debug (to the console),
// Input (keys pressed by the host), PlayerPrefs (a JSON file under persistentDataPath), the scene
// manager (loads nothing; restarts timeSinceLevelLoad) and the serialization attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>Frame time, advanced by Host.Frame. realtimeSinceStartup is the sum of unscaled frame deltas.</summary>
    public static class Time
    {
        static float s_deltaTime, s_unscaledDeltaTime, s_time, s_unscaledTime, s_realtime, s_levelStart, s_fixedTime;
        static float s_timeScale = 1f;
        static bool s_inFixedStep;

        public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float time { get { return s_inFixedStep ? s_fixedTime : s_time; } }
        public static float unscaledTime { get { return s_unscaledTime; } }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelStart; } }
        public static float fixedTime { get { return s_fixedTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_unscaledDeltaTime = dt;
            s_deltaTime = Math.Min(dt, maximumDeltaTime) * s_timeScale;
            s_time += s_deltaTime;
            s_unscaledTime += dt;
            s_realtime += dt;
        }

        /// <summary>How many FixedUpdate steps bring fixed time up to frame time.</summary>
        internal static int FixedSteps()
        {
            if (fixedDeltaTime <= 0) return 0;
            int n = 0;
            float t = s_fixedTime;
            while (t + fixedDeltaTime <= s_time + 1e-6f && n < 100)
            {
                t += fixedDeltaTime;
                n++;
            }
            return n;
        }

        internal static void BeginFixedStep()
        {
            s_fixedTime += fixedDeltaTime;
            s_inFixedStep = true;
        }

        internal static void EndFixedStep() { s_inFixedStep = false; }

        internal static void RestartLevel() { s_levelStart = s_time; }

        internal static void Reset()
        {
            s_deltaTime = s_unscaledDeltaTime = s_time = s_unscaledTime = s_realtime = s_levelStart = s_fixedTime = 0;
            s_timeScale = 1f;
            s_inFixedStep = false;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Application
    {
        internal static string s_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in");
        internal static string s_streamingAssetsPath = "StreamingAssets";
        internal static string s_dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug message, as in the engine.</summary>
        public static event LogCallback logMessageReceived;

        public static string persistentDataPath { get { return s_persistentDataPath; } }
        public static string streamingAssetsPath { get { return s_streamingAssetsPath; } }
        public static string dataPath { get { return s_dataPath; } }
        public static string temporaryCachePath { get { return Path.GetTempPath().TrimEnd('/', '\\'); } }

        /// <summary>The stand-in runs as a desktop player (never Android or iPhone).</summary>
        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0"; } }

        /// <summary>Sends OnApplicationQuit to the live scripts; the host decides when to stop running frames.</summary>
        public static void Quit() { Host.Quit(); }

        public static void Quit(int exitCode) { Host.Quit(); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    /// <summary>Debug messages go to the console (errors to standard error) and to Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            switch (type)
            {
                case LogType.Log:
                    Console.Out.WriteLine(text);
                    break;
                case LogType.Warning:
                    Console.Out.WriteLine("Warning: " + text);
                    break;
                default:
                    Console.Error.WriteLine(type + ": " + text);
                    break;
            }
            Application.RaiseLog(text, stackTrace, type);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, exception?.StackTrace ?? ""); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void Assert(bool condition)
        {
            if (!condition) Write(LogType.Assert, "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) Write(LogType.Assert, message);
        }

        /// <summary>Draws nothing: there is no scene view.</summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    /// <summary>
    /// Input: a key pressed by Host.PressKey is down (GetKeyDown, GetKey) during the next frame and up
    /// after it. Buttons map to keys: Fire1 LeftControl/Mouse0, Fire2 LeftAlt/Mouse1, Fire3 LeftShift/Mouse2,
    /// Jump Space, Submit Return, Cancel Escape.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();

        static readonly Dictionary<string, KeyCode[]> s_buttons = new Dictionary<string, KeyCode[]>
        {
            { "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
            { "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
            { "Fire3", new[] { KeyCode.LeftShift, KeyCode.Mouse2 } },
            { "Jump", new[] { KeyCode.Space } },
            { "Submit", new[] { KeyCode.Return } },
            { "Cancel", new[] { KeyCode.Escape } },
        };

        internal static void Press(KeyCode key) { s_pending.Add(key); }

        internal static void BeginFrame()
        {
            s_up.Clear();
            s_up.UnionWith(s_down);
            s_down.Clear();
            s_down.UnionWith(s_pending);
            s_up.ExceptWith(s_down);
            s_pending.Clear();
        }

        internal static void Reset()
        {
            s_pending.Clear();
            s_down.Clear();
            s_up.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        static KeyCode[] Button(string buttonName)
        {
            if (!s_buttons.TryGetValue(buttonName, out KeyCode[] keys))
                throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            return keys;
        }

        public static bool GetButtonDown(string buttonName) { return Button(buttonName).Any(GetKeyDown); }
        public static bool GetButton(string buttonName) { return Button(buttonName).Any(GetKey); }
        public static bool GetButtonUp(string buttonName) { return Button(buttonName).Any(GetKeyUp); }

        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
    }

    /// <summary>Key/value settings kept in PlayerPrefs.json under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static JObject s_data;
        static string s_path;

        static JObject Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath ?? "", "PlayerPrefs.json");
                if (s_data == null || s_path != path)
                {
                    s_path = path;
                    s_data = new JObject();
                    try
                    {
                        if (File.Exists(path)) s_data = JObject.Parse(File.ReadAllText(path));
                    }
                    catch (Exception e) when (e is IOException || e is JsonException)
                    {
                        Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message);
                    }
                }
                return s_data;
            }
        }

        internal static void Forget()
        {
            s_data = null;
            s_path = null;
        }

        static void Set(string key, JToken value)
        {
            Data[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, new JObject { ["int"] = value }); }
        public static void SetFloat(string key, float value) { Set(key, new JObject { ["float"] = value }); }
        public static void SetString(string key, string value) { Set(key, new JObject { ["string"] = value ?? "" }); }

        static JToken Get(string key, string kind)
        {
            return Data[key] is JObject o ? o[kind] : null;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { JToken t = Get(key, "int"); return t == null ? defaultValue : t.Value<int>(); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { JToken t = Get(key, "float"); return t == null ? defaultValue : t.Value<float>(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { JToken t = Get(key, "string"); return t == null ? defaultValue : t.Value<string>(); }

        public static bool HasKey(string key) { return Data[key] != null; }

        public static void DeleteKey(string key)
        {
            if (Data.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Data.RemoveAll();
            Save();
        }

        public static void Save()
        {
            if (s_data == null) return;
            try
            {
                string dir = Path.GetDirectoryName(s_path);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllText(s_path, s_data.ToString(Formatting.Indented));
            }
            catch (IOException e)
            {
                Debug.LogWarning("PlayerPrefs: cannot write " + s_path + ": " + e.Message);
            }
        }
    }

    /// <summary>Marks a private field as serialized (copied by Instantiate, read by JsonUtility).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Lets an object adjust itself around serialization (called by JsonUtility and the asset reader).</summary>
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }

        public string oldName { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        internal int m_index;

        public int buildIndex { get { return m_index; } }
        public string name { get { return "Scene" + m_index; } }
        public bool isLoaded { get { return true; } }
        public bool IsValid() { return true; }
    }

    /// <summary>
    /// Scene loading with no scenes: LoadScene takes effect at the start of the next frame, where it
    /// makes that scene the active one and restarts Time.timeSinceLevelLoad; no object is created or destroyed.
    /// </summary>
    public static class SceneManager
    {
        static int s_active;

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Host.RequestSceneLoad(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            s_loading = op;
            Host.RequestSceneLoad(sceneBuildIndex);
            return op;
        }

        static AsyncOperation s_loading;

        public static Scene GetActiveScene() { return new Scene { m_index = s_active }; }

        internal static void FinishLoad(int index)
        {
            s_active = index;
            Time.RestartLevel();
            AsyncOperation op = s_loading;
            s_loading = null;
            op?.Complete();
        }

        internal static void Reset()
        {
            s_active = 0;
            s_loading = null;
        }
    }
}
