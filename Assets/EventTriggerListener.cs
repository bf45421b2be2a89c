/*
 * Routes a UI object's press and release to assignable callbacks: Get reuses or adds the listener,
 * and each overridden EventTrigger handler passes the object to its delegate, skipping it while
 * unset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands an object's select (press) and pointer-up events to delegates that take the object.
/// </summary>
public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onSelect;
    public VoidDelegate onUp;

    /// <summary>
    /// Repeated Get calls return one listener, so setting onSelect or onUp with = again replaces
    /// the earlier callback.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public override void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null)
        {
            onSelect(gameObject);
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp(gameObject);
        }
    }
}
