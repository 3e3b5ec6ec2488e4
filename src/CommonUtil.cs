/*
 * Attaches pointer and drag callbacks to a UI object, turns a press held past a short delay into
 * repeated long-press calls, and writes timestamped console logs. Get finds or adds the listener
 * on a GameObject, and callers then assign the public delegate fields. The pointer overrides keep
 * isPointDown, m_Delay and isLongPress in step. Update uses them to time a hold, and
 * OnPointerClick uses them to drop the click that ends one. Drag events can also be passed on to a
 * ScrollRect found in a parent.
 */
using System;
using BT2;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void DownDelegate(GameObject go, PointerEventData eventData);
    public delegate void DragDelegate(GameObject go, PointerEventData eventData);
    public delegate void EnterDelegate(GameObject go, PointerEventData eventData);
    public delegate void ExitDelegate(GameObject go, PointerEventData eventData);
    public delegate void UpDelegate(GameObject go, PointerEventData eventData);
    public delegate void BeginDragDelegate(GameObject go, PointerEventData eventData);
    public delegate void EndDragDelegate(GameObject go, PointerEventData eventData);
    public delegate void DropDelegate(GameObject go, PointerEventData eventData);
    public delegate void SelectDelegate(GameObject go, BaseEventData eventData);
    public delegate void UpdateSelectDelegate(GameObject go, BaseEventData eventData);
    public delegate void LongPressDelegate(GameObject go);

    public VoidDelegate onClick;
    public DownDelegate onDown;
    public EnterDelegate onEnter;
    public ExitDelegate onExit;
    public UpDelegate onUp;
    public SelectDelegate onSelect;
    public UpdateSelectDelegate onUpdateSelect;
    public BeginDragDelegate onBeginDrag;
    public DragDelegate onDrag;
    public EndDragDelegate onEndDrag;
    public DropDelegate onDrop;
    public LongPressDelegate onLongPress;

    /// <summary>
    /// Seconds a press must be held before the first long-press call; m_Delay counts down from this
    /// value on each press.
    /// </summary>
    private float delay = 0.2f;
    /// <summary>
    /// Minimum seconds of Time.time between repeated long-press calls while the press is still
    /// held.
    /// </summary>
    private float interval = 0.1f;

    private bool isPointDown;
    private float m_Delay;
    /// <summary>
    /// Time.time of the last long-press tick. It starts at zero and carries over between presses,
    /// so the first tick after the delay normally fires at once.
    /// </summary>
    private float lastInvokeTime;
    /// <summary>
    /// Set by a long-press call and read by the next click, so a hold does not also count as a tap.
    /// </summary>
    private bool isLongPress;
    /// <summary>
    /// Each listener keeps its own ScrollRect. A Get made with sendDragMsgUpward true decides where
    /// that listener forwards drags. A Get without it keeps the earlier target.
    /// </summary>
    private ScrollRect sr;
    /// <summary>
    /// Returns the single listener on go, adding one on first use, so repeated calls share the same
    /// delegates and hold state.
    /// </summary>
    public static EventTriggerListener Get(GameObject go, bool sendDragMsgUpward = false)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }

        if (sendDragMsgUpward)
        {
            // Null when no parent has a ScrollRect, which stops drag forwarding for this listener.
            listener.sr = go.GetComponentInParent<ScrollRect>();
        }

        return listener;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // A click is skipped when the event system already treated the movement as a drag, or when
        // a long press fired during this press. Either way the flag is cleared for the next press.
        if (onClick != null && !eventData.dragging && !isLongPress)
        {
            onClick(gameObject);
        }
        isLongPress = false;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        isPointDown = true;
        // Restarts the hold countdown on every press, and a hold that ended off the object no
        // longer swallows this press's click.
        m_Delay = delay;
        isLongPress = false;
        if (onDown != null) onDown(gameObject, eventData);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject, eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the object ends the hold timing, so sliding off stops long-press calls even
        // while the button is still down.
        isPointDown = false;
        m_Delay = delay;
        if (onExit != null) onExit(gameObject, eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // Releasing stops the Update timer and restores the full delay for the next press.
        isPointDown = false;
        m_Delay = delay;
        if (onUp != null) onUp(gameObject, eventData);
    }

    public override void OnSelect(BaseEventData eventBaseData)
    {
        if (onSelect != null) onSelect(gameObject, eventBaseData);
    }

    public override void OnUpdateSelected(BaseEventData eventBaseData)
    {
        if (onUpdateSelect != null) onUpdateSelect(gameObject, eventBaseData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // Only the drag overrides call their base methods, so entries set in the EventTrigger
        // inspector list run for drag events and not for pointer or select events.
        base.OnBeginDrag(eventData);
        // Starting a drag cancels hold timing, so a press that turns into a drag never becomes a
        // long press.
        isPointDown = false;
        m_Delay = delay;
        if (onBeginDrag != null)
        {
            onBeginDrag(gameObject, eventData);
        }
        // This component handles drag events itself, so a parent ScrollRect would not receive
        // them; forwarding begin, drag and end keeps the list scrollable from this object.
        if (sr != null)
        {
            sr.OnBeginDrag(eventData);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (onDrag != null)
        {
            // Marking the event ineligible stops the event system from sending a click on release
            // after a drag, but only when an onDrag callback is set.
            eventData.eligibleForClick = false;
            onDrag(gameObject, eventData);
        }
        if (sr != null)
        {
            sr.OnDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (onEndDrag != null)
        {
            onEndDrag(gameObject, eventData);
        }
        if (sr != null)
        {
            sr.OnEndDrag(eventData);
        }
    }

    public override void OnDrop(PointerEventData eventData)
    {
        if (onDrop != null) onDrop(gameObject, eventData);
    }

    /// <summary>
    /// Long-press timing with the defaults: at 60 frames per second, a press held 0.5 s runs down
    /// the 0.2 s delay and then calls onLongPress at about 0.2, 0.32 and 0.43 s, three calls in
    /// all.
    /// </summary>
    void Update()
    {
        if (isPointDown)
        {
            // Counts the delay down with scaled frame time, and nothing fires while it is still
            // positive.
            if ((m_Delay -= Time.deltaTime) > 0) return;

            if (Time.time - lastInvokeTime > interval)
            {
                if (onLongPress != null)
                {
                    // Set only when a callback exists, so without one the click on release still
                    // goes through.
                    isLongPress = true;
                    if (onLongPress != null) onLongPress(gameObject);
                }

                // Recorded even when no onLongPress is set, so the interval still paces the ticks.
                lastInvokeTime = Time.time;
            }
        }
    }

}

/// <summary>
/// Static console logger whose messages start with the bracketed local time to the millisecond,
/// followed by a space.
/// </summary>
public class Logger
{
    public static string getHead()
    {
        return "[" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "] ";
    }

    /// <summary>
    /// Calls to this method are compiled in only when PRINT_LOG or UNITY_EDITOR is defined for the
    /// calling code. Otherwise both the call and the building of its argument disappear.
    /// </summary>
    [System.Diagnostics.Conditional("PRINT_LOG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void Warning(string msg)
    {
        UnityEngine.Debug.LogWarning(getHead() + msg);
    }
    public static void Warning(System.Boolean value) { }

    public static void Warning(System.Char value) { }

    public static void Warning(System.Char[] buffer) { }

    public static void Warning(System.Decimal value) { }

    public static void Warning(System.Double value) { }

    public static void Warning(System.Single value) { }

    public static void Warning(System.Int32 value) { }

    public static void Warning(System.Int64 value) { }

    public static void Warning(System.Object value) { }

    public static void Warning(System.UInt32 value) { }

    public static void Warning(System.UInt64 value) { }

    public static void Warning(System.String format, System.Object arg0) { }

    public static void Warning(System.String format, params System.Object[] arg) { }

    public static void Warning(System.String format, System.Object arg0, System.Object arg1) { }

    public static void Warning(System.String format, System.Object arg0, System.Object arg1, System.Object arg2) { }

    public static void Warning(System.String format, System.Object arg0, System.Object arg1, System.Object arg2, System.Object arg3) { }


    /// <summary>
    /// Same compile-time rule as Warning; the order of the two Conditional symbols makes no
    /// difference.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR"), System.Diagnostics.Conditional("PRINT_LOG")]
    public static void Error(string msg)
    {
        UnityEngine.Debug.LogError(getHead() + msg);
    }

    public static void Error(System.Boolean value) { }

    public static void Error(System.Char value) { }

    public static void Error(System.Char[] buffer) { }

    public static void Error(System.Decimal value) { }

    public static void Error(System.Double value) { }

    public static void Error(System.Single value) { }

    public static void Error(System.Int32 value) { }

    public static void Error(System.Int64 value) { }

    public static void Error(System.Object value) { }

    public static void Error(System.UInt32 value) { }

    public static void Error(System.UInt64 value) { }

    public static void Error(System.String format, System.Object arg0) { }

    public static void Error(System.String format, params System.Object[] arg) { }

    public static void Error(System.String format, System.Object arg0, System.Object arg1) { }

    public static void Error(System.String format, System.Object arg0, System.Object arg1, System.Object arg2) { }

    public static void Error(System.String format, System.Object arg0, System.Object arg1, System.Object arg2, System.Object arg3) { }

    /// <summary>
    /// Same rule again, writing through UnityEngine.Debug.Log.
    /// </summary>
    [System.Diagnostics.Conditional("PRINT_LOG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void Debug(string msg)
    {
        UnityEngine.Debug.Log(getHead() + msg);
    }

    public static void Debug(System.Boolean value) { }

    public static void Debug(System.Char value) { }

    public static void Debug(System.Char[] buffer) { }

    public static void Debug(System.Decimal value) { }

    public static void Debug(System.Double value) { }

    public static void Debug(System.Single value) { }

    public static void Debug(System.Int32 value) { }

    public static void Debug(System.Int64 value) { }

    public static void Debug(System.Object value) { }

    public static void Debug(System.UInt32 value) { }

    public static void Debug(System.UInt64 value) { }

    public static void Debug(System.String format, System.Object arg0) { }

    public static void Debug(System.String format, params System.Object[] arg) { }

    public static void Debug(System.String format, System.Object arg0, System.Object arg1) { }

    public static void Debug(System.String format, System.Object arg0, System.Object arg1, System.Object arg2) { }

    public static void Debug(System.String format, System.Object arg0, System.Object arg1, System.Object arg2, System.Object arg3) { }
}
