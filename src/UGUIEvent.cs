using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands the pointer's down, drag and up events on this object to the listeners.
/// </summary>
public class UGUIEvent : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public System.Action<PointerEventData> onPointerDown;
    public System.Action<PointerEventData> onDrag;
    public System.Action<PointerEventData> onPointerUp;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null) onPointerDown(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null) onDrag(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null) onPointerUp(eventData);
    }
}
