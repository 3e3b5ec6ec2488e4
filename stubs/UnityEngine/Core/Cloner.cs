// Stand-in for the Unity engine's Instantiate: copies a GameObject hierarchy with its components'
// serialized fields (public or [SerializeField], not [NonSerialized], static or readonly), deep-copying
// arrays, lists and [Serializable] classes, and pointing references into the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject's hierarchy in two passes: CloneTree first builds every object and
    /// component and records each original-to-copy pair in one shared map, then field values are
    /// copied through that map so references inside the hierarchy point at the copies; only after
    /// that are the new objects registered and the root activated.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;

        static readonly object Skip = new object();
        static readonly Assembly Engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go)
                return CloneGameObject(go, parent, worldPositionStays, position, rotation, out _);
            if (original is Component component)
            {
                CloneGameObject(component.m_gameObject, parent, worldPositionStays, position, rotation, out var map);
                return (Object)map[component];
            }
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneGameObject(GameObject source, Transform parent, bool worldPositionStays, Vector3? position,
            Quaternion? rotation, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> created = new List<GameObject>();
            GameObject root = CloneTree(source, null, map, created);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map, 0);
            }
            root.name = source.name + "(Clone)";

            Transform rt = root.m_transform;
            Transform st = source.m_transform;
            if ((object)parent != null && !parent.m_destroyed)
            {
                rt.m_parent = parent;
                parent.m_children.Add(rt);
            }
            if (position.HasValue)
            {
                rt.position = position.Value;
                rt.rotation = rotation ?? Quaternion.identity;
            }
            else if (worldPositionStays || rt.m_parent == null)
            {
                rt.rotation = st.rotation;
                rt.position = st.position;
            }

            foreach (GameObject g in created)
            {
                g.m_live = true;
                Host.Register(g);
            }
            foreach (GameObject g in created)
            {
                foreach (Component c in g.m_components)
                {
                    // Only OnAfterDeserialize is called, on each copied component; Unity's
                    // Instantiate also calls OnBeforeSerialize on the original's components before
                    // copying.
                    if (c is ISerializationCallbackReceiver receiver) receiver.OnAfterDeserialize();
                }
            }
            if (root.activeInHierarchy) Host.Activate(root);
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> created)
        {
            GameObject copy = new GameObject(source.name, false, source.m_transform is RectTransform);
            created.Add(copy);
            map[source] = copy;
            copy.m_activeSelf = source.m_activeSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            Transform st = source.m_transform, ct = copy.m_transform;
            map[st] = ct;
            ct.m_localPosition = st.m_localPosition;
            ct.m_localRotation = st.m_localRotation;
            ct.m_localScale = st.m_localScale;
            if (parent != null)
            {
                ct.m_parent = parent;
                parent.m_children.Add(ct);
            }
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component cc = copy.AddComponentInternal(c.GetType());
                map[c] = cc;
            }
            foreach (Transform child in st.m_children)
            {
                if (!child.m_destroyed) CloneTree(child.m_gameObject, ct, map, created);
            }
            return copy;
        }

        /// <summary>The fields a copy takes: every field of the engine's own classes, the serialized ones of others.</summary>
        static FieldInfo[] CopiedFields(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] result)) return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject)
                    || t == typeof(Transform) || t == typeof(GameObject))
                    continue;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t == typeof(Behaviour))
                    {
                        if (f.Name == nameof(Behaviour.m_enabled)) list.Add(f);
                        continue;
                    }
                    if (t.Assembly == Engine || IsSerializedField(f)) list.Add(f);
                }
            }
            result = list.ToArray();
            s_fields[type] = result;
            return result;
        }

        /// <summary>Public or [SerializeField], not [NonSerialized], static or readonly.</summary>
        internal static bool IsSerializedField(FieldInfo f)
        {
#pragma warning disable SYSLIB0050 // [NonSerialized] is what the engine reads, not formatter serialization
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
#pragma warning restore SYSLIB0050
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType()))
            {
                object value = CloneValue(f.GetValue(from), map, depth);
                if (value != Skip) f.SetValue(to, value);
            }
        }

        static bool IsCopiedClass(Type t)
        {
            if (t.Assembly == Engine) return true;
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CloneValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in the copy, whereas Unity's serializer gives a serialized
            // string, array, list or [Serializable] class field an empty or new value instead.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            if (value is Delegate) return Skip;
            if (t.IsValueType) return value;
            if (depth >= MaxDepth) return Skip;
            if (t.IsArray)
            {
                Type element = t.GetElementType();
                if (typeof(Delegate).IsAssignableFrom(element) || t.GetArrayRank() != 1) return Skip;
                Array source = (Array)value;
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object v = CloneValue(source.GetValue(i), map, depth + 1);
                    copy.SetValue(v == Skip ? null : v, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0])) return Skip;
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in source)
                {
                    object v = CloneValue(item, map, depth + 1);
                    copy.Add(v == Skip ? null : v);
                }
                return copy;
            }
            if (!IsCopiedClass(t) || t.IsAbstract) return Skip;
            object instance;
            try
            {
                instance = Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                instance = RuntimeHelpers.GetUninitializedObject(t);
            }
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}
