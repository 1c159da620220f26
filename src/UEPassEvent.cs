/*
 * Passes pointer down, up and click events on to the objects underneath the pointer. Each handler
 * raycasts everything under the pointer and skips the object the current raycast hit. It then
 * executes the handler on the next hit, or on every remaining hit when passAll is set. A click
 * also sends a submit, except to selectables, which the click itself presses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

namespace DRABELIA
{
	//节点类型
	//任意节点，都可使用PassEvent挂接，当时间传入，可获取穿透数组，并调用穿透对象的方法
	[AddComponentMenu("UE/UEPassEvent")]
	public class UEPassEvent : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
	{
		//穿透
		public bool passAll = false;

		public void OnPointerDown(PointerEventData eventData)
		{
			PassEvent<IPointerDownHandler>(eventData, ExecuteEvents.pointerDownHandler);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			PassEvent<IPointerUpHandler>(eventData, ExecuteEvents.pointerUpHandler);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			this.PassEvent<ISubmitHandler>(eventData, (handler, data) => { if (!(handler is Selectable)) ExecuteEvents.submitHandler(handler, data); });
			this.PassEvent<IPointerClickHandler>(eventData, ExecuteEvents.pointerClickHandler);
		}

		//穿透事件
		public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
		{
			List<RaycastResult> list = new List<RaycastResult>();
			EventSystem.current.RaycastAll(data, list);

			GameObject nowObj = data.pointerCurrentRaycast.gameObject;

			// EventSystem.RaycastAll sorts its results front to back, so without passAll only the
			// nearest other object receives the event.
			for (int i = 0; i < list.Count; i++)
			{
				if (nowObj != list[i].gameObject)
				{
					// ExecuteEvents.Execute runs only on that exact object and does not search its
					// parents for a handler.
					ExecuteEvents.Execute<T>(list[i].gameObject, data, function);

					if (passAll == false)
						break;
				}
			}
		}
	}
}
