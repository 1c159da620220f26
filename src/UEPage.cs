/*
 * A page element that carries an id, an optional open parameter and serialized bgm and state
 * strings, and sets its drawing order through a Canvas on its own object, with a GraphicRaycaster
 * so that the page still takes input; Show, Hide and the audio hooks are empty virtuals for
 * subclasses.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRABELIA
{
	public class UEPage : UEElement
	{
		public int pageId { get; set; }

		public object openParam { get; set; }

		public void SetPageInfo(int id)
		{
			this.pageId = id;
		}

		/// <summary>
		/// Adds a Canvas if there is none and overrides sorting, so this page draws at the given
		/// order instead of its parent's.
		/// </summary>
		public void SetCanvasOrder(int order)
		{
			this._canvas = base.gameObject.GetOrAddComponent<Canvas>();
			base.gameObject.GetOrAddComponent<GraphicRaycaster>();
			this._canvas.overrideSorting = true;
			this._canvas.sortingOrder = order;
		}

		/// <summary>
		/// Ensures a Canvas exists. With overrideSorting on it returns that canvas's order;
		/// otherwise it returns the order of the nearest Canvas above this object, or 0 if there
		/// is none.
		/// </summary>
		public int GetCanvasOrder()
		{
			this._canvas = base.gameObject.GetOrAddComponent<Canvas>();
			base.gameObject.GetOrAddComponent<GraphicRaycaster>();
			if (this._canvas.overrideSorting)
			{
				return this._canvas.sortingOrder;
			}
			else
			{
				Canvas parentCanvas = base.transform.parent != null ? base.transform.parent.GetComponentInParent<Canvas>() : null;
				if (parentCanvas != null)
				{
					return parentCanvas.sortingOrder;
				}
				else
				{
					return 0;
				}
			}
		}

		public override void FillContent()
		{
			base.FillContent();
		}

		public virtual void Hide()
		{
		}

		public virtual void Show()
		{
		}

		public virtual void PlayOpenAudio()
		{
		}

		public virtual void PlayCloseAudio()
		{
		}

		public string bgm;

		public string enterState;

		public string exitState;
	}
}
