/*
 * Raises OnDropEvent when a dragged pointer is released over this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropItemArea : MonoBehaviour, IDropHandler
{
    public event System.Action OnDropEvent;
    public void OnDrop(PointerEventData eventData)
    {
        OnDropEvent?.Invoke();
    }
}
