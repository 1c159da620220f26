/*
 * Relays the EventSystem's begin-drag, drag and end-drag callbacks on this GameObject to three
 * parameterless UnityEvents, dropping the PointerEventData, so listeners learn only that a phase
 * happened and not where the pointer is.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DRABELIA
{
    public class UEDragHandler : UnityEngine.MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {

        public UnityEvent beginDragEvent = new UnityEvent();
        public UnityEvent dragEvent = new UnityEvent();
        public UnityEvent endDragEvent = new UnityEvent();

        public void OnBeginDrag(PointerEventData eventData)
        {
            beginDragEvent.Invoke();
        }

        public void OnDrag(PointerEventData eventData)
        {
            dragEvent.Invoke();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            endDragEvent.Invoke();
        }

    }
}
