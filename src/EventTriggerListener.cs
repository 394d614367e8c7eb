using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands the pointer events of one object to the delegates set on it; Get adds the listener when
/// the object has none.
/// </summary>
public class EventTriggerListener : EventTrigger {

  public delegate void VoidDelegate(GameObject go);
  public delegate void PointerDelegate(GameObject go, PointerEventData eventData);

  public VoidDelegate onClick;
  public VoidDelegate onUp;
  public PointerDelegate onDrag;

  public static EventTriggerListener Get(GameObject go)
  {
    EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
    if (listener == null) {
      listener = go.AddComponent<EventTriggerListener>();
    }
    return listener;
  }

  public override void OnPointerClick(PointerEventData eventData)
  {
    if (onClick != null) {
      onClick(gameObject);
    }
  }

  public override void OnPointerUp(PointerEventData eventData)
  {
    if (onUp != null) {
      onUp(gameObject);
    }
  }

  public override void OnDrag(PointerEventData eventData)
  {
    if (onDrag != null) {
      onDrag(gameObject, eventData);
    }
  }
}
