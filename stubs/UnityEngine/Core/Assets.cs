// Stand-in for the Unity engine's assets: TextAsset, AssetBundle (a UTF-8 JSON file, asset name ->
// asset), AssetBundleManifest, Resources.Load (one asset per JSON file under the Resources folder),
// and the reader that turns the JSON into objects and prefabs (see AssetReader).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>A text or binary file asset.</summary>
    public partial class TextAsset : Object
    {
        byte[] m_bytes = new byte[0];

        public TextAsset() { }

        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }

        internal TextAsset(byte[] bytes) { m_bytes = bytes ?? new byte[0]; }

        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
        public byte[] bytes { get { return m_bytes; } }

        public override string ToString() { return text; }
    }

    /// <summary>
    /// A bundle: a UTF-8 JSON object of asset name -> asset, read by LoadFromFile. A file can be
    /// loaded once until its bundle is unloaded, as in the engine.
    /// </summary>
    public partial class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> s_loaded = new Dictionary<string, AssetBundle>(StringComparer.Ordinal);

        JObject m_assets;
        string m_path;
        readonly Dictionary<string, Object> m_cache = new Dictionary<string, Object>(StringComparer.Ordinal);

        /// <summary>The bundle at path, or null (with an error) when the file is missing or not a bundle.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string full;
            try
            {
                full = Path.GetFullPath(path);
            }
            catch (Exception)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            if (!File.Exists(full))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            if (s_loaded.ContainsKey(full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            JObject assets;
            try
            {
                assets = JObject.Parse(File.ReadAllText(full, Encoding.UTF8));
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + path + "': " + e.Message);
                return null;
            }
            AssetBundle bundle = new AssetBundle { m_assets = assets, m_path = full };
            bundle.name = Path.GetFileName(full);
            s_loaded[full] = bundle;
            return bundle;
        }

        /// <summary>Lets every bundle file be loaded again, leaving the loaded bundles usable (Host.Reset).</summary>
        internal static void ForgetLoaded() { s_loaded.Clear(); }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        /// <summary>The asset of that name built as the type asked (null when missing or of another type).</summary>
        internal Object LoadAsset(string name, Type type)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (m_assets == null) return null;
            string key = FindKey(name);
            if (key == null) return null;
            if (m_cache.TryGetValue(key, out Object cached) && cached != null)
            {
                Object fitting = AssetReader.Fit(cached, type);
                if (fitting != null) return fitting;
            }
            Object asset = AssetReader.Read(m_assets[key], type, key, this);
            if (asset == null) return null;
            GameObject go = asset as GameObject ?? (asset as Component)?.m_gameObject;
            m_cache[key] = (Object)go ?? asset;
            return asset;
        }

        string FindKey(string name)
        {
            if (m_assets[name] != null) return name;
            string bare = Path.GetFileNameWithoutExtension(name);
            foreach (JProperty p in m_assets.Properties())
            {
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(p.Name), bare, StringComparison.OrdinalIgnoreCase))
                    return p.Name;
            }
            return null;
        }

        /// <summary>Forgets the bundle; with true, the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_path != null && s_loaded.TryGetValue(m_path, out AssetBundle b) && b == (object)this) s_loaded.Remove(m_path);
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_cache.Values) Host.DestroyNow(o);
            }
            m_cache.Clear();
            m_assets = null;
        }
    }

    /// <summary>The list of bundles and their dependencies; a placeholder may give "dependencies": {bundle: [bundles]}.</summary>
    public partial class AssetBundleManifest : Object
    {
        public Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();

        string[] GetDirectDependencies(string assetBundleName)
        {
            return dependencies.TryGetValue(assetBundleName, out string[] d) && d != null ? (string[])d.Clone() : new string[0];
        }

        /// <summary>The direct and indirect dependencies of a bundle.</summary>
        public string[] GetAllDependencies(string assetBundleName)
        {
            List<string> result = new List<string>();
            Stack<string> todo = new Stack<string>(GetDirectDependencies(assetBundleName).Reverse());
            while (todo.Count > 0)
            {
                string d = todo.Pop();
                if (d == assetBundleName || result.Contains(d)) continue;
                result.Add(d);
                foreach (string next in GetDirectDependencies(d).Reverse()) todo.Push(next);
            }
            return result.ToArray();
        }
    }

    /// <summary>Resources.Load: "UI/gold" reads UI/gold.json (one asset, bundle format) under the Resources folder.</summary>
    public static class Resources
    {
        internal static string s_folder;
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        static string Folder
        {
            get
            {
                if (s_folder == null) s_folder = FindDefaultFolder();
                return s_folder;
            }
        }

        /// <summary>The Resources folder beside the nearest Game.csproj above the working or program folder.</summary>
        static string FindDefaultFolder()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return Path.Combine(d.FullName, "Resources");
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
        }

        internal static void Forget() { s_cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        static Object Load(string path, Type systemTypeInstance)
        {
            if (s_cache.TryGetValue(path, out Object cached) && cached != null)
            {
                Object fitting = AssetReader.Fit(cached, systemTypeInstance);
                if (fitting != null) return fitting;
            }
            string file = Path.Combine(Folder, path);
            Object asset = null;
            if (File.Exists(file + ".json"))
            {
                JToken token;
                try
                {
                    token = JToken.Parse(File.ReadAllText(file + ".json", Encoding.UTF8));
                }
                catch (Exception e)
                {
                    Debug.LogError("Resources.Load: cannot read " + file + ".json: " + e.Message);
                    return null;
                }
                asset = AssetReader.Read(token, systemTypeInstance, Path.GetFileName(path), null);
            }
            else if (File.Exists(file + ".txt") || File.Exists(file + ".bytes"))
            {
                if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
                asset = new TextAsset(File.ReadAllBytes(File.Exists(file + ".txt") ? file + ".txt" : file + ".bytes"));
                asset.name = Path.GetFileName(path);
            }
            if (asset == null) return null;
            s_cache[path] = (Object)(asset as Component)?.m_gameObject ?? asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { m_isDone = true };
        }
    }
}
