using UnityEngine;

/// <summary>
/// Lookups the generated views use to bind their fields.
/// </summary>
public static class UIUtils
{
    /// <summary>
    /// The T on the object at the '/'-separated path under root (names match exactly, case
    /// included), or null when the object or the component is missing.
    /// </summary>
    public static T Find<T>(Transform root, string relPath) where T : Component
    {
        Transform child = root.Find(relPath);
        if (child == null)
        {
            return null;
        }
        T component = child.GetComponent<T>();
        // A missing component comes back as null itself, never as a stand-in object.
        return component == null ? null : component;
    }
}
