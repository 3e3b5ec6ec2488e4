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
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>The longest frame deltaTime reports, as the engine's default Maximum Allowed Timestep.</summary>
        const float MaximumDeltaTime = 0.3333333f;

        /// <summary>
        /// frameCount is internal in this stub, so game code cannot read it, whereas Unity's
        /// Time.frameCount is public.
        /// </summary>
        internal static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_unscaledDeltaTime = dt;
            s_deltaTime = Math.Min(dt, MaximumDeltaTime) * s_timeScale;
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
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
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
        /// <summary>
        /// persistentDataPath is one fixed folder under the system temp directory in this stub,
        /// whereas Unity gives each company and product name a folder of its own.
        /// </summary>
        internal static string s_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in");
        /// <summary>
        /// streamingAssetsPath is the relative path StreamingAssets here, so it resolves against
        /// the working directory, whereas Unity returns a full location inside the player's data.
        /// </summary>
        internal static string s_streamingAssetsPath = "StreamingAssets";
        internal static string s_dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug message, as in the engine.</summary>
        public static event LogCallback logMessageReceived;

        public static string persistentDataPath { get { return s_persistentDataPath; } }
        public static string streamingAssetsPath { get { return s_streamingAssetsPath; } }
        public static string dataPath { get { return s_dataPath; } }

        /// <summary>The stand-in runs as a desktop player (never Android or iPhone).</summary>
        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// isPlaying is always true in this stub, whereas Unity returns false for code that runs in
        /// the Editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    /// <summary>Debug messages go to the console (errors to standard error) and to Application.logMessageReceived.</summary>
    public static class Debug
    {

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
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, exception?.StackTrace ?? ""); }

        /// <summary>
        /// The DrawLine and DrawRay overloads draw nothing in this stub, whereas in the Unity
        /// Editor they draw lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public enum KeyCode
    {
        None = 0,
        F1 = 282,
        LeftControl = 306,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
    }

    /// <summary>
    /// Input: a key pressed by Host.PressKey is down (GetKeyDown) during the next frame only. The
    /// buttons are the engine's default ones: Fire1 is LeftControl or Mouse0, Fire2 LeftAlt or Mouse1.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

        static readonly Dictionary<string, KeyCode[]> s_buttons = new Dictionary<string, KeyCode[]>
        {
            { "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
            { "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
        };

        internal static void Press(KeyCode key) { s_pending.Add(key); }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_down.UnionWith(s_pending);
            s_pending.Clear();
        }

        internal static void Reset()
        {
            s_pending.Clear();
            s_down.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

        static KeyCode[] Button(string buttonName)
        {
            if (!s_buttons.TryGetValue(buttonName, out KeyCode[] keys))
                throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            return keys;
        }

        public static bool GetButtonDown(string buttonName) { return Button(buttonName).Any(GetKeyDown); }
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
            // The file is rewritten after each SetInt or SetString in this stub, whereas Unity
            // keeps changes in memory until PlayerPrefs.Save is called or the application quits.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, new JObject { ["int"] = value }); }
        public static void SetString(string key, string value) { Set(key, new JObject { ["string"] = value ?? "" }); }

        static JToken Get(string key, string kind)
        {
            return Data[key] is JObject o ? o[kind] : null;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { JToken t = Get(key, "int"); return t == null ? defaultValue : t.Value<int>(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { JToken t = Get(key, "string"); return t == null ? defaultValue : t.Value<string>(); }

        public static bool HasKey(string key) { return Data[key] != null; }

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

    /// <summary>
    /// Scene loading with no scenes: LoadScene takes effect at the start of the next frame, where it
    /// restarts Time.timeSinceLevelLoad; no object is created or destroyed.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Host.RequestSceneLoad(sceneBuildIndex); }
    }
}
