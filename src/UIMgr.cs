using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lives on the UI canvas GameObject ("Canvas", beside its Canvas and GraphicRaycaster) and
/// creates every panel under it: one child container per layer, drawn in layer order, the
/// panels of a layer in opening order.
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
    /// Every panel created here, in opening order; destroyed ones are dropped on the next Create
    /// or CloseAll.
    /// </summary>
    private readonly List<UIPanel> panels = new List<UIPanel>();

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
    /// A layer's panels stack in opening order; depth does not reorder them.
    /// </summary>
    public T Create<T>(T prefab, EUILayer layer, int depth) where T : UIPanel
    {
        Prune();
        GameObject go = Instantiate(prefab.gameObject, layerRoots[layer]);
        T panel = go.GetComponent<T>();
        panels.Add(panel);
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
                panels.RemoveAt(i);
            }
        }
    }
}
