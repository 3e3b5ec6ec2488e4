using System;
using UnityEngine;

/// <summary>
/// Click hooks over EventTriggerListener. Each call replaces the object's click handler, so a
/// reused or cloned cell calls only the handler given last.
/// </summary>
public static class UIInterfaceScript
{
    /// <summary>
    /// onClick gets the clicked object.
    /// </summary>
    public static void AddClickEventTrigger(GameObject go, Action<GameObject> onClick)
    {
        EventTriggerListener.Get(go).onClick = (clicked) =>
        {
            onClick?.Invoke(clicked);
        };
    }

    /// <summary>
    /// onClick gets param, as given here.
    /// </summary>
    public static void AddClickEventTrigger(GameObject go, Action<object> onClick, object param)
    {
        EventTriggerListener.Get(go).onClick = (clicked) =>
        {
            onClick?.Invoke(param);
        };
    }
}
