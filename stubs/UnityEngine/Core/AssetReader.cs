// Stand-in for the Unity engine's asset deserialization: builds assets from the stand-in's bundle
// JSON. A string is a TextAsset; {"$type": "X", field: value, ...} an object of class X (or of the
// type asked); {"name", "active", "components": [...], "children": [...]} a prefab (not live until
// instantiated), where "@a/b" names the object at that path under the prefab root ("@" the root)
// and gives the GameObject, its Transform or its component of the field's type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal sealed class AssetReader
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 64;

        static readonly string[] TransformKeys =
        {
            "position", "localPosition", "eulerAngles", "localEulerAngles", "rotation", "localRotation", "localScale",
            "anchoredPosition", "anchoredPosition3D",
        };

        static readonly Dictionary<(string, Type), Type> s_types = new Dictionary<(string, Type), Type>();
        static bool s_referencesLoaded;

        readonly AssetBundle m_bundle;
        readonly List<KeyValuePair<object, JObject>> m_pending = new List<KeyValuePair<object, JObject>>();
        GameObject m_root;

        AssetReader(AssetBundle bundle) { m_bundle = bundle; }

        /// <summary>The cached asset as the type asked: itself, or a prefab's component of that type.</summary>
        internal static Object Fit(Object cached, Type type)
        {
            if (type.IsInstanceOfType(cached)) return cached;
            if (cached is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        /// <summary>Builds one asset of (or under) the type asked; null when it is of another type.</summary>
        internal static Object Read(JToken token, Type type, string assetName, AssetBundle bundle)
        {
            AssetReader reader = new AssetReader(bundle);
            Object asset = reader.ReadAsset(token, type, assetName);
            if (asset != null)
            {
                reader.Finish();
            }
            return asset;
        }

        Object ReadAsset(JToken token, Type type, string assetName)
        {
            if (type == null) type = typeof(Object);
            if (token.Type == JTokenType.String)
            {
                if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
                return new TextAsset((string)token) { name = assetName };
            }
            if (!(token is JObject json)) return null;
            if (IsPrefab(json, type))
            {
                GameObject go = ReadGameObject(json, null, assetName);
                m_root = go;
                if (type.IsInstanceOfType(go)) return go;
                if (typeof(Component).IsAssignableFrom(type) || type.IsInterface) return go.GetComponent(type);
                return null;
            }
            Object asset = CreateObject(json, type) as Object;
            if (asset == null) return null;
            asset.name = assetName;
            return asset;
        }

        static bool IsPrefab(JObject json, Type type)
        {
            if (type == typeof(GameObject)) return true;
            if (json["$type"] != null) return false;
            return json["components"] is JArray || json["children"] is JArray;
        }

        void Finish()
        {
            for (int i = 0; i < m_pending.Count; i++)
            {
                Populate(m_pending[i].Key, m_pending[i].Value, 0);
            }
            foreach (var pair in m_pending)
            {
                if (pair.Key is ISerializationCallbackReceiver receiver) receiver.OnAfterDeserialize();
                if (pair.Key is ScriptableObject so)
                {
                    Host.CallMessage(so, "Awake");
                    Host.CallMessage(so, "OnEnable");
                }
            }
        }

        // ---- prefabs ----

        GameObject ReadGameObject(JObject json, Transform parent, string defaultName)
        {
            JArray components = json["components"] as JArray ?? new JArray();
            bool rect = parent is RectTransform
                || components.OfType<JObject>().Any(c => (string)c["$type"] == "RectTransform")
                || json.Properties().Any(p => p.Name == "anchoredPosition" || p.Name == "anchoredPosition3D");
            string name = json["name"] != null ? (string)json["name"] : defaultName;
            GameObject go = new GameObject(name ?? "GameObject", false, rect);
            if (m_root == null) m_root = go;
            if (json["active"] != null) go.m_activeSelf = (bool)json["active"];
            if (json["layer"] != null) go.layer = (int)json["layer"];
            if (json["tag"] != null) go.tag = (string)json["tag"];
            if (parent != null)
            {
                go.m_transform.m_parent = parent;
                parent.m_children.Add(go.m_transform);
            }

            JObject transformValues = new JObject();
            foreach (JProperty p in json.Properties())
            {
                if (Array.IndexOf(TransformKeys, p.Name) >= 0) transformValues[p.Name] = p.Value;
            }
            if (transformValues.Count > 0) m_pending.Add(new KeyValuePair<object, JObject>(go.m_transform, transformValues));

            foreach (JToken entry in components)
            {
                if (!(entry is JObject c)) continue;
                string typeName = (string)c["$type"];
                Type type = typeName == null ? null : FindType(typeName, typeof(Component));
                if (type == null)
                {
                    Debug.LogError("Asset '" + name + "': unknown component type '" + typeName + "'");
                    continue;
                }
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    m_pending.Add(new KeyValuePair<object, JObject>(go.m_transform, c));
                    continue;
                }
                if (type.IsAbstract)
                {
                    Debug.LogError("Asset '" + name + "': component type '" + typeName + "' is abstract");
                    continue;
                }
                Component component = go.AddComponentInternal(type);
                m_pending.Add(new KeyValuePair<object, JObject>(component, c));
            }

            if (json["children"] is JArray children)
            {
                foreach (JToken child in children)
                {
                    if (child is JObject childJson) ReadGameObject(childJson, go.m_transform, "GameObject");
                }
            }
            return go;
        }

        Object ResolvePath(string path, Type type)
        {
            if (m_root == null)
            {
                Debug.LogError("Asset reference '@" + path + "' outside a prefab");
                return null;
            }
            Transform t = path.Length == 0 ? m_root.m_transform : m_root.m_transform.Find(path);
            if (t == null)
            {
                Debug.LogError("Prefab '" + m_root.name + "': no object at '@" + path + "'");
                return null;
            }
            if (type.IsAssignableFrom(typeof(GameObject))) return t.m_gameObject;
            Component c = t.m_gameObject.GetComponent(type);
            if (c == null) Debug.LogError("Prefab '" + m_root.name + "': no " + type.Name + " at '@" + path + "'");
            return c;
        }

        // ---- objects and values ----

        object CreateObject(JObject json, Type declared)
        {
            Type type = declared;
            string typeName = (string)json["$type"];
            if (typeName != null)
            {
                type = FindType(typeName, declared);
                if (type == null)
                {
                    Debug.LogError("Asset: unknown type '" + typeName + "' for " + declared.Name);
                    return null;
                }
            }
            if (type.IsAbstract || type.IsInterface || type == typeof(Object)) return null;
            object instance;
            try
            {
                instance = Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                instance = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
            m_pending.Add(new KeyValuePair<object, JObject>(instance, json));
            return instance;
        }

        void Populate(object target, JObject json, int depth)
        {
            Type type = target.GetType();
            foreach (JProperty p in json.Properties())
            {
                if (p.Name.StartsWith("$", StringComparison.Ordinal)) continue;
                if (!SetMember(target, type, p.Name, p.Value, depth))
                {
                    Debug.LogWarning("Asset: " + type.Name + " has no field '" + p.Name + "'");
                }
            }
        }

        bool SetMember(object target, Type type, string name, JToken value, int depth)
        {
            // Any instance field of any access, readonly ones included, is set from the JSON, and
            // so is any property with a setter; Unity's serializer fills only public or
            // [SerializeField] fields that are not readonly, and never properties.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members);
                if (f != null && !f.IsStatic && !f.IsLiteral)
                {
                    object v = Convert(value, f.FieldType, depth + 1, f.GetValue(target));
                    f.SetValue(target, v);
                    return true;
                }
                PropertyInfo pi = t.GetProperty(name, Members);
                if (pi != null && pi.GetIndexParameters().Length == 0)
                {
                    MethodInfo setter = pi.GetSetMethod(true);
                    if (setter == null) return false;
                    object v = Convert(value, pi.PropertyType, depth + 1, pi.GetGetMethod(true)?.Invoke(target, null));
                    setter.Invoke(target, new[] { v });
                    return true;
                }
            }
            return false;
        }

        object Convert(JToken token, Type type, int depth, object existing = null)
        {
            if (depth > MaxDepth) throw new InvalidOperationException("Asset JSON nested too deeply");
            if (token == null || token.Type == JTokenType.Null)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null) type = underlying;

            if (typeof(Object).IsAssignableFrom(type)) return ConvertObject(token, type, depth);
            if (type == typeof(string)) return token.Type == JTokenType.String ? (string)token : token.ToString(Newtonsoft.Json.Formatting.None);
            if (type.IsEnum)
            {
                if (token.Type == JTokenType.String) return Enum.Parse(type, (string)token, true);
                return Enum.ToObject(type, (long)token);
            }
            if (type.IsPrimitive || type == typeof(decimal)) return token.ToObject(type);
            if (type == typeof(object)) return token.ToObject<object>();
            if (type == typeof(Color) && token.Type == JTokenType.String) return ParseColor((string)token);
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                JArray items = AsArray(token);
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(Convert(items[i], element, depth + 1), i);
                return array;
            }
            if (type.IsGenericType)
            {
                Type def = type.GetGenericTypeDefinition();
                Type[] args = type.GetGenericArguments();
                // HashSet<>, Queue<> and, below, Dictionary<,> fields are filled from the JSON
                // here, though Unity's serializer handles only arrays and List<> among these
                // collections and does not serialize the others at all.
                if (def == typeof(List<>) || def == typeof(HashSet<>) || def == typeof(Queue<>))
                {
                    JArray items = AsArray(token);
                    object list = Activator.CreateInstance(type);
                    MethodInfo add = type.GetMethod(def == typeof(Queue<>) ? "Enqueue" : "Add");
                    foreach (JToken item in items) add.Invoke(list, new[] { Convert(item, args[0], depth + 1) });
                    return list;
                }
                if (def == typeof(Dictionary<,>) && token is JObject map)
                {
                    IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                    foreach (JProperty p in map.Properties())
                    {
                        object key = args[0] == typeof(string) ? p.Name : Convert(new JValue(p.Name), args[0], depth + 1);
                        if (args[0] != typeof(string) && !args[0].IsEnum) key = System.Convert.ChangeType(p.Name, args[0], CultureInfo.InvariantCulture);
                        dict[key] = Convert(p.Value, args[1], depth + 1);
                    }
                    return dict;
                }
            }
            if (type.IsValueType) return ConvertStruct(token, type, depth);
            if (token is JObject json)
            {
                object instance = CreateObject(json, type);
                if (instance != null)
                {
                    m_pending.RemoveAt(m_pending.Count - 1);
                    Populate(instance, json, depth);
                    if (instance is ISerializationCallbackReceiver receiver) receiver.OnAfterDeserialize();
                }
                return instance;
            }
            return token.ToObject(type);
        }

        static JArray AsArray(JToken token)
        {
            if (token is JArray a) return a;
            throw new FormatException("Asset: expected an array at " + token.Path);
        }

        object ConvertObject(JToken token, Type type, int depth)
        {
            if (token.Type == JTokenType.String)
            {
                string s = (string)token;
                if (s.StartsWith("@", StringComparison.Ordinal)) return ResolvePath(s.Substring(1), type);
                if (type == typeof(TextAsset)) return new TextAsset(s);
                if (m_bundle != null)
                {
                    Object o = m_bundle.LoadAsset(s, type);
                    if (o != null) return o;
                }
                Debug.LogError("Asset: no asset '" + s + "' of type " + type.Name);
                return null;
            }
            if (token is JObject json)
            {
                if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
                {
                    Debug.LogError("Asset: a " + type.Name + " is given by an \"@path\", not an object, at " + token.Path);
                    return null;
                }
                return CreateObject(json, type);
            }
            Debug.LogError("Asset: cannot read a " + type.Name + " from " + token.Type + " at " + token.Path);
            return null;
        }

        object ConvertStruct(JToken token, Type type, int depth)
        {
            object boxed = Activator.CreateInstance(type);
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (type == typeof(Color)) ((FieldInfo)type.GetField("a")).SetValue(boxed, 1f);
            if (token is JArray items)
            {
                FieldInfo[] ordered = fields.Where(f => f.IsPublic).ToArray();
                for (int i = 0; i < items.Count && i < ordered.Length; i++) ordered[i].SetValue(boxed, Convert(items[i], ordered[i].FieldType, depth + 1));
                return boxed;
            }
            if (token is JObject json)
            {
                Populate(boxed, json, depth);
                return boxed;
            }
            return token.ToObject(type);
        }

        static Color ParseColor(string s)
        {
            string hex = s.TrimStart('#');
            float Channel(int i) { return int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) / 255f; }
            if (hex.Length != 6 && hex.Length != 8) throw new FormatException("Asset: bad colour '" + s + "'");
            return new Color(Channel(0), Channel(1), Channel(2), hex.Length == 8 ? Channel(3) : 1f);
        }

        // ---- types ----

        /// <summary>A type by full or short name (nested types as Outer.Inner or Outer+Inner) assignable to baseType, from any loaded assembly.</summary>
        internal static Type FindType(string name, Type baseType)
        {
            var key = (name, baseType);
            if (s_types.TryGetValue(key, out Type found)) return found;
            found = Search(name, baseType);
            if (found == null && !s_referencesLoaded)
            {
                LoadReferences();
                found = Search(name, baseType);
            }
            if (found != null) s_types[key] = found;
            return found;
        }

        static Type Search(string name, Type baseType)
        {
            string dotted = name.Replace('+', '.');
            Type byShortName = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in types)
                {
                    if (!baseType.IsAssignableFrom(t)) continue;
                    string full = t.FullName?.Replace('+', '.');
                    if (full == dotted) return t;
                    if (byShortName == null && (t.Name == name || (full != null && full.EndsWith("." + dotted, StringComparison.Ordinal))))
                        byShortName = t;
                }
            }
            return byShortName;
        }

        static void LoadReferences()
        {
            s_referencesLoaded = true;
            Queue<Assembly> todo = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            HashSet<string> seen = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            while (todo.Count > 0)
            {
                foreach (AssemblyName n in todo.Dequeue().GetReferencedAssemblies())
                {
                    if (n.Name.StartsWith("System", StringComparison.Ordinal) || n.Name.StartsWith("Microsoft", StringComparison.Ordinal) || !seen.Add(n.Name)) continue;
                    try
                    {
                        todo.Enqueue(Assembly.Load(n));
                    }
                    catch (Exception)
                    {
                        // an assembly that cannot load holds no asset types
                    }
                }
            }
        }
    }
}
