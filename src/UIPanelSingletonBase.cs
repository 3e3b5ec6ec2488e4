/*
 * Generic base that keeps one open panel per type T in a static Instance. The Open variants create
 * the panel through UIMgr only when Instance is null and otherwise return the existing one. Close
 * plays the close animation matching closeAnimID when there is one, destroys the object and clears
 * Instance at once. CloseImmediate destroys the panel without animation, and ShowOrHide only
 * toggles whether it is active.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIPanelSingletonBase<T> : UIPanel where T : UIPanel
{
    /// <summary>
    /// Each closed generic type has its own static field, so every panel class derived from this
    /// base tracks its own instance.
    /// </summary>
    public static T Instance;

    protected static T Open(T prefab)
    {
        if (Instance == null)
        {
            Instance = UIMgr.Instance.Create(prefab);
        }
        return Instance;
    }

    protected static T Open(string path)
    {
        if (Instance == null)
        {
            Instance = UIMgr.Instance.Create(ResourceMgr.LoadUI<GameObject>(path).GetComponent<T>());
        }
        return Instance;
    }
    protected static T Open(string path, UIMgr.EUILayer layer, int depth)
    {
        if (Instance == null)
        {
            Instance = UIMgr.Instance.Create(ResourceMgr.LoadUI<GameObject>(path).GetComponent<T>(), layer, depth);
        }
        return Instance;

    }

    private static DOTweenAnimation GetCloseTween()
    {
        // Returns the first DOTweenAnimation on the panel whose id equals closeAnimID, or null if
        // none does.
        DOTweenAnimation[] animations = Instance.GetComponents<DOTweenAnimation>();
        foreach(var d in animations)
        {
            if (d.id == Instance.closeAnimID)
                return d;
        }
        return null;
    }
    public static void CloseImmediate()
    {
        if(Instance != null)
        {
            // DestroyImmediate removes the object in this frame, with no close animation and no
            // au.Play() call.
            DestroyImmediate(Instance.gameObject);
            Instance = null;
        }
    }
    public static void Close()
    {
        // Runs au.Play() on the UI singleton whenever it exists, even if this panel is not open.
        if(UIPanelSingletonBase<UI>.Instance != null)
        {
            UIPanelSingletonBase<UI>.Instance.au.Play();
        }
        if (Instance != null)
        {
            if (!string.IsNullOrEmpty(Instance.closeAnimID))
            {
                DOTweenAnimation a = GetCloseTween();
                if (a != null && a.tween != null)
                {
                    // Instance is nulled below before the tween finishes, so the lambda keeps
                    // this panel's object and destroys it, not a panel opened meanwhile.
                    GameObject go = Instance.gameObject;
                    a.tween.onComplete = () => Destroy(go);
                    a.tween.Play();
                }
                else
                {
                    Destroy(Instance.gameObject);
                }
            }
            else
            {
                Destroy(Instance.gameObject);
            }
            Instance = null;
        }
    }
    public static void ShowOrHide(bool isShow)
    {
        if (Instance != null)
        {
            Instance.gameObject.SetActive(isShow);
        }
    }
    
}
