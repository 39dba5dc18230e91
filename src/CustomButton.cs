using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button: a click calls onClick.
/// </summary>
public class CustomButton : MonoBehaviour, IPointerClickHandler
{
    public System.Action onClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick();
        }
    }

    /// <summary>
    /// Starts tracking the button as shown, for the analytics of the button's clicks.
    /// </summary>
    public void StartTrackState()
    {
        Debug.Log("Track: UEvent_ButtonShow " + name);
    }
}
