using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lives on the UI canvas GameObject ("Canvas", beside its Canvas and GraphicRaycaster) and
/// creates every panel under it: one child container per layer, drawn in layer order, and inside
/// a layer the panels ordered by depth (equal depths keep their opening order).
/// </summary>
public class UIMgr : MonoBehaviour
{
    public enum EUILayer
    {
        Bottom,
        Normal,
        Top,
        System,
    }

    public static UIMgr Instance;

    private readonly Dictionary<EUILayer, Transform> layerRoots = new Dictionary<EUILayer, Transform>();
    /// <summary>
    /// Every panel created here, in opening order, with its depth; destroyed ones are dropped on
    /// the next Create or CloseAll.
    /// </summary>
    private readonly List<UIPanel> panels = new List<UIPanel>();
    private readonly Dictionary<UIPanel, int> depths = new Dictionary<UIPanel, int>();

    void Awake()
    {
        Instance = this;
        // The canvas outlives the login scene: the login panel is opened again after a scene load.
        DontDestroyOnLoad(gameObject);
        foreach (EUILayer layer in System.Enum.GetValues(typeof(EUILayer)))
        {
            GameObject root = new GameObject(layer.ToString());
            root.transform.SetParent(transform, false);
            layerRoots[layer] = root.transform;
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public T Create<T>(T prefab) where T : UIPanel
    {
        return Create(prefab, EUILayer.Normal, 0);
    }

    /// <summary>
    /// Instantiates the prefab's GameObject under the layer's container and returns the copy's T.
    /// </summary>
    public T Create<T>(T prefab, EUILayer layer, int depth) where T : UIPanel
    {
        Prune();
        Transform root = layerRoots[layer];
        GameObject go = Instantiate(prefab.gameObject, root);
        T panel = go.GetComponent<T>();
        panels.Add(panel);
        depths[panel] = depth;

        // Placed before the first sibling of a greater depth, so deeper panels stay on top.
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (child == go.transform)
            {
                continue;
            }
            UIPanel other = child.GetComponent<UIPanel>();
            int otherDepth;
            if (other != null && depths.TryGetValue(other, out otherDepth) && otherDepth > depth)
            {
                go.transform.SetSiblingIndex(i);
                break;
            }
        }
        return panel;
    }

    /// <summary>
    /// Destroys every open panel at once, the latest first, so each panel's Instance reads null
    /// as soon as this returns and the next Open builds a fresh one.
    /// </summary>
    public void CloseAll()
    {
        Prune();
        List<UIPanel> open = new List<UIPanel>(panels);
        panels.Clear();
        depths.Clear();
        for (int i = open.Count - 1; i >= 0; i--)
        {
            if (open[i] != null)
            {
                DestroyImmediate(open[i].gameObject);
            }
        }
    }

    private void Prune()
    {
        for (int i = panels.Count - 1; i >= 0; i--)
        {
            if (panels[i] == null)
            {
                depths.Remove(panels[i]);
                panels.RemoveAt(i);
            }
        }
    }
}
