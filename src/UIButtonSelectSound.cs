/*
 * Passes each UI selection event on this object to AudioManager.Instance.OnSelect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonSelectSound : MonoBehaviour, ISelectHandler
{
    public void OnSelect(BaseEventData eventData)
    {
        AudioManager.Instance.OnSelect(eventData);
    }
}
