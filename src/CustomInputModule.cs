/*
 * Replaces the standard drag step so that begin-drag and drag events are processed only when the
 * pointer's drag target itself has a ScrollRect, LoopScrollRect or UEDragHandler. Any other drag
 * target gets no drag events at all.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRABELIA
{
	/// <summary>
	/// 自定义输入（增加UEDragHandler判断）
	/// </summary>
	public class CustomInputModule : StandaloneInputModule
	{
		/// <summary>
		/// 处理拖拽
		/// </summary>
		/// <param name="pointerEvent"></param>
		protected override void ProcessDrag(PointerEventData pointerEvent)
		{
			if (pointerEvent.pointerDrag != null)
				if (pointerEvent.pointerDrag.GetComponent<ScrollRect>() != null || pointerEvent.pointerDrag.GetComponent<LoopScrollRect>() != null || pointerEvent.pointerDrag.GetComponent<UEDragHandler>() != null)
					base.ProcessDrag(pointerEvent);
		}
	}
}
