using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Reports a drag over this area when the pointer is released; the event data carries the press
/// and release positions.
/// </summary>
public class UIDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [Serializable]
    public class DragEvent : UnityEvent<PointerEventData>
    {
    }

    public DragEvent onEndDrag = new DragEvent();

    private Vector2 _PressPosition;

    public void OnPointerDown(PointerEventData eventData)
    {
        _PressPosition = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        eventData.pressPosition = _PressPosition;
        onEndDrag.Invoke(eventData);
    }
}
