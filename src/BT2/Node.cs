using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BT2
{
    /// <summary>
    /// Base of every behaviour-tree node. Trees are data: a NodeAsset holds the configured roots, and
    /// each run works on its own DeepClone, whose parent links lead every node to its top root.
    /// </summary>
    [Serializable]
    public abstract class Node
    {
        public List<Node> children = new List<Node>();

        [NonSerialized]
        private Node parent;

        public virtual string Name
        {
            get { return GetType().Name; }
        }

        public virtual string Description
        {
            get { return ""; }
        }

        public virtual string Tip
        {
            get { return ""; }
        }

        /// <summary>
        /// The top root of the tree, whose userObject the GameMap, Player or Fish running the tree
        /// has set. Parent links come from DeepClone and from ResetState, which sets them before it
        /// reaches a child, so a node can use this inside its own ResetState.
        /// </summary>
        public Node_Root rootNode
        {
            get
            {
                Node node = this;
                while (node.parent != null)
                {
                    node = node.parent;
                }
                return node as Node_Root;
            }
        }

        /// <summary>
        /// Runs OnExec on every call; a finished node runs again unless ResetState is called first.
        /// </summary>
        public EResult Exec(float deltaTime)
        {
            return OnExec(deltaTime);
        }

        protected abstract EResult OnExec(float deltaTime);

        /// <summary>
        /// Puts the node and its whole subtree back to the start of a run.
        /// </summary>
        public virtual void ResetState()
        {
            foreach (var child in children)
            {
                child.parent = this;
                child.ResetState();
            }
        }

        /// <summary>
        /// Ends a run of the whole subtree, releasing what the nodes hold.
        /// </summary>
        public virtual void Clear()
        {
            foreach (var child in children)
            {
                child.Clear();
            }
        }

        /// <summary>
        /// Editor check: an empty string or null means the node is set up correctly.
        /// </summary>
        public virtual string Validate()
        {
            return "";
        }

        /// <summary>
        /// Nearest ancestor of type T. With includeEarlierSiblings set, the search covers every
        /// node before this one in tree order, nearest first: the earlier siblings' subtrees at each
        /// level, then the parent, so a node can reach the one an enclosing sequence ran before it.
        /// Null if none.
        /// </summary>
        protected T GetPreNode<T>(bool includeEarlierSiblings = false) where T : Node
        {
            Node node = this;
            while (node.parent != null)
            {
                Node p = node.parent;
                if (includeEarlierSiblings)
                {
                    for (int i = p.children.IndexOf(node) - 1; i >= 0; i--)
                    {
                        T found = FindLast<T>(p.children[i]);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                if (p is T)
                {
                    return (T)p;
                }
                node = p;
            }
            return null;
        }

        private static T FindLast<T>(Node node) where T : Node
        {
            for (int i = node.children.Count - 1; i >= 0; i--)
            {
                T found = FindLast<T>(node.children[i]);
                if (found != null)
                {
                    return found;
                }
            }
            return node as T;
        }

        /// <summary>
        /// Copy of the whole subtree with its configured (serialized) fields: public or
        /// [SerializeField] fields that are not [NonSerialized]. Lists, arrays, nodes and the
        /// game's [Serializable] classes are copied, assets are referenced. Runtime fields start
        /// as a new node's, and the copy's parent links lead to the copy's root.
        /// </summary>
        public Node DeepClone()
        {
            return (Node)CloneValue(this);
        }

        private static object CloneValue(object value)
        {
            if (value == null || value is string || value is UnityEngine.Object)
            {
                return value;
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i)), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item));
                }
                return copy;
            }
            if (value is Node || (type.Assembly == typeof(Node).Assembly && type.IsDefined(typeof(SerializableAttribute), false)))
            {
                object copy = Activator.CreateInstance(type, true);
                CopySerializedFields(value, copy);
                if (copy is Node node)
                {
                    foreach (var child in node.children)
                    {
                        if (child != null)
                        {
                            child.parent = node;
                        }
                    }
                }
                return copy;
            }
            // Engine values such as AnimationCurve are configuration that no node changes: shared.
            return value;
        }

        private static void CopySerializedFields(object source, object target)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    f.SetValue(target, CloneValue(f.GetValue(source)));
                }
            }
        }

        /// <summary>
        /// Nodes are not engine objects; this lets them destroy what they spawn after a delay.
        /// </summary>
        protected static void Destroy(UnityEngine.Object obj, float t)
        {
            UnityEngine.Object.Destroy(obj, t);
        }
    }
}
