/*
 * Relays pointer press and release on this object to two inspector-assignable UnityEvents; the
 * events are created when the object is constructed, and subclasses can override either handler.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRABELIA
{
	public class UEPointerHandler : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler
	{
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			this.downEvent.Invoke();
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			this.upEvent.Invoke();
		}

		public UnityEvent downEvent = new UnityEvent();

		public UnityEvent upEvent = new UnityEvent();
	}
}
