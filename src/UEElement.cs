/*
 * Base component for UI elements that layers three features on a Unity UI object. The first is an
 * optional sorting override through a nested Canvas, created in Start before FillContent runs. The
 * second is a gray mode that swaps the graphic's material and can push gray state down to every
 * descendant UEElement. The third is a set of Add/Remove helpers that register click, pointer,
 * long-press and drag callbacks on a UEClickHandler or on trigger listeners, caching parameterless
 * and GameObject callbacks as BaseEventData wrappers so a later Remove finds the same instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRABELIA
{
	[DisallowMultipleComponent]
	public class UEElement : UIBehaviour
	{
		/// <summary>
		/// Zero means no Canvas is added; any other value is an offset from the nearest ancestor
		/// Canvas's sortingOrder.
		/// </summary>
		[Tooltip("层级，设置此值控件会添加Canvas，用于调整控件层级或动静分类")]
		public int orderAdjust;

		public string soundKey;

		/// <summary>
		/// Stays null unless Start added a Canvas because orderAdjust was nonzero and an ancestor
		/// Canvas existed.
		/// </summary>
		protected Canvas _canvas;

		/// <summary>
		/// On change, the setter re-pushes the current own gray flag to all descendants with the
		/// new inheritance setting, then stores it; the push gets the new value as an argument, so
		/// storing afterwards is harmless.
		/// </summary>
		public bool BGrayWithChildren
		{
			get
			{
				return this._BGrayWithChildren;
			}
			set
			{
				if (this._BGrayWithChildren != value)
				{
					this.SetGrayWithChildrens(this._isGray, value);
					this._BGrayWithChildren = value;
				}
			}
		}

		/// <summary>
		/// Effective gray for a candidate own flag: when inheriting, parent gray OR the candidate,
		/// otherwise the candidate alone. Example: inheriting, parent gray true, target false gives
		/// true.
		/// </summary>
		private bool getGrey(bool targetGray)
		{
			if (this._BGrayByParent)
			{
				return this._BParentGray | targetGray;
			}
			return targetGray;
		}

		/// <summary>
		/// Same rule applied to the stored own flag; this is what isGray returns.
		/// </summary>
		private bool getGrey()
		{
			if (this._BGrayByParent)
			{
				return this._BParentGray || this._isGray;
			}
			return this._isGray;
		}

		/// <summary>
		/// This flag and _BGrayByParent are written only by an ancestor's SetGrayWithChildrens,
		/// never by this element itself.
		/// </summary>
		[SerializeField]
		protected bool _BParentGray;

		[SerializeField]
		protected bool _BGrayByParent;

		[SerializeField]
		protected bool _BGrayWithChildren;

		/// <summary>
		/// Own requested gray, kept apart from the effective value that isGray reports.
		/// </summary>
		[SerializeField]
		protected bool _isGray;

		[SerializeField]
		protected bool _isTouch;

		/// <summary>
		/// The getter returns effective gray, but the setter compares against the own flag. So
		/// setting false while a parent is gray stores false yet leaves the material gray.
		/// Descendants receive the own value, not the effective one.
		/// </summary>
		public bool isGray
		{
			get
			{
				return this.getGrey();
			}
			set
			{
				if (this._isGray != value)
				{
					this.SetElementGray(this.getGrey(value));
					this.SetGrayWithChildrens(value, this.BGrayWithChildren);
					this._isGray = value;
				}
			}
		}

		public virtual bool isTouch
		{
			get
			{
				return this._isTouch;
			}
			set
			{
				this._isTouch = value;
			}
		}

		/// <summary>
		/// The Canvas is created before FillContent, so FillContent overrides already find _canvas
		/// set when orderAdjust is nonzero.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			if (this.orderAdjust != 0)
			{
				this.AdjustSortingOrder();
			}
			this.FillContent();
		}

		/// <summary>
		/// Acts only under an existing Canvas. Example: parent sortingOrder 10 with orderAdjust -3
		/// gives 7. overrideSorting detaches the order from the parent, and the GraphicRaycaster
		/// keeps graphics under the new Canvas receiving pointer raycasts.
		/// </summary>
		private void AdjustSortingOrder()
		{
			Canvas parentCanvas = base.GetComponentInParent<Canvas>();
			if (parentCanvas != null)
			{
				this._canvas = base.gameObject.AddComponent<Canvas>();
				base.gameObject.GetOrAddComponent<GraphicRaycaster>();
				this._canvas.overrideSorting = true;
				this._canvas.sortingOrder = parentCanvas.sortingOrder + this.orderAdjust;
			}
		}

		/// <summary>
		/// True only when gray comes from an ancestor with inheritance on, whatever this element's
		/// own flag is.
		/// </summary>
		public bool BGreyByParent()
		{
			return this._BGrayByParent && this._BParentGray;
		}

		/// <summary>
		/// The inheritance flag is set first so the isGray setter pushes with the new setting; if
		/// bGray equals the current own flag, only the BGrayWithChildren setter propagates.
		/// </summary>
		public void SetGray(bool bGray, bool bGrayWithChildrens = false)
		{
			this.BGrayWithChildren = bGrayWithChildrens;
			this.isGray = bGray;
		}

		/// <summary>
		/// Includes inactive objects and skips this element, which GetComponentsInChildren also
		/// returns. Every descendant at any depth is written directly from here, overwriting what a
		/// nearer UEElement ancestor set. Each then reapplies its material from its effective gray.
		/// </summary>
		private void SetGrayWithChildrens(bool bGrey, bool BGrayWithChildren)
		{
			foreach (UEElement element in base.GetComponentsInChildren<UEElement>(true))
			{
				if (element != this)
				{
					element._BGrayByParent = BGrayWithChildren;
					element._BParentGray = bGrey;
					element.SetElementGray(element.isGray);
				}
			}
		}

		/// <summary>
		/// Does nothing unless the object has an Image or RawImage. The current material is saved
		/// only when it is not already the gray one, so graying twice keeps the real original.
		/// Ungraying restores the saved material, or leaves the graphic unchanged if none was
		/// saved. SetAllDirty makes the graphic rebuild with the swapped material.
		/// </summary>
		public virtual void SetElementGray(bool bGrey)
		{
			if (base.GetComponent<Image>() != null || base.GetComponent<RawImage>() != null)
			{
				MaskableGraphic graphic = base.GetComponent<MaskableGraphic>();
				if (graphic == null)
				{
					return;
				}
				if (bGrey && graphic.material != this._imageGreyMaterial)
				{
					this._oriImageMaterial = graphic.material;
				}
				if (bGrey)
				{
					if (this._imageGreyMaterial == null)
					{
						// Fetched once per element and reused on later gray calls.
						this._imageGreyMaterial = UECacheTool.Instance().getGreyMaterial();
					}
					graphic.material = this._imageGreyMaterial;
					graphic.SetAllDirty();
					return;
				}
				if (this._oriImageMaterial != null)
				{
					graphic.material = this._oriImageMaterial;
					graphic.SetAllDirty();
				}
			}
		}

		/// <summary>
		/// Luminance with weights 0.299, 0.587 and 0.114, which sum to 1, keeping alpha. Example:
		/// (1, 0, 0, 0.5) gives (0.299, 0.299, 0.299, 0.5).
		/// </summary>
		public Color GetGrayColor(Color inColor)
		{
			float gray = inColor.r * 0.299f + inColor.g * 0.587f + inColor.b * 0.114f;
			return new Color(gray, gray, gray, inColor.a);
		}

		[SerializeField]
		private Material _oriImageMaterial;

		[SerializeField]
		private Material _imageGreyMaterial;

		[Tooltip("单独导出，该节点及其子节点生成自己的代码类")]
		public bool exportAlone;

		[Tooltip("单独导出，该节点依然存在页面类模板，子节点生成自己的代码类")]
		public bool exportAloneContainNode;

		[Tooltip("不导出，该节点及其子节点不进行导出")]
		public bool noExport;

		[Tooltip("不导出子节点")]
		public bool noExportChild;

		[Tooltip("不导出自身，子节点仍导出")]
		public bool noExportSelf;

		/// <summary>
		/// Empty hook called from Start; subclasses register their listeners here.
		/// </summary>
		public virtual void FillContent()
		{
		}

		/// <summary>
		/// Clears only the wrapper caches; listeners already attached to handlers stay attached.
		/// </summary>
		protected override void OnDestroy()
		{
			this.actionGameObjectCacheDic.Clear();
			this.actionCacheDic.Clear();
			base.OnDestroy();
		}

		/// <summary>
		/// Returns one cached wrapper per delegate. Delegates compare equal by target and method,
		/// so passing the same method again yields the same wrapper, which lets RemoveListener
		/// match it. Entries stay until OnDestroy, even after removal.
		/// </summary>
		private UnityAction<BaseEventData> GetBaseEventDataAction(UnityAction action)
		{
			if (!this.actionCacheDic.ContainsKey(action))
			{
				this.actionCacheDic.Add(action, delegate (BaseEventData a)
				{
					action();
				});
			}
			return this.actionCacheDic[action];
		}

		/// <summary>
		/// Same caching for GameObject callbacks; the wrapper ignores the event data and passes
		/// this element's GameObject.
		/// </summary>
		private UnityAction<BaseEventData> GetBaseEventDataAction(UnityAction<GameObject> action)
		{
			if (!this.actionGameObjectCacheDic.ContainsKey(action))
			{
				this.actionGameObjectCacheDic.Add(action, delegate (BaseEventData a)
				{
					action(base.gameObject);
				});
			}
			return this.actionGameObjectCacheDic[action];
		}

		/// <summary>
		/// Removing before adding stops a repeated registration from firing twice.
		/// </summary>
		public virtual void AddClickAction(UnityAction<GameObject> action)
		{
			UnityAction<BaseEventData> baseEventDataAction = this.GetBaseEventDataAction(action);
			base.gameObject.GetOrAddComponent<UEClickHandler>().clickEvent.RemoveListener(baseEventDataAction);
			base.gameObject.GetOrAddComponent<UEClickHandler>().clickEvent.AddListener(baseEventDataAction);
		}

		public virtual void RemoveClickAction(UnityAction<GameObject> action)
		{
			UnityAction<BaseEventData> baseEventDataAction = this.GetBaseEventDataAction(action);
			base.gameObject.GetOrAddComponent<UEClickHandler>().clickEvent.RemoveListener(baseEventDataAction);
		}

		/// <summary>
		/// Parameterless click callbacks go to the handler's onClick, while the other click
		/// overloads use clickEvent.
		/// </summary>
		public virtual void AddClickAction(UnityAction action)
		{
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.onClick.RemoveListener(action);
			clickHandler.onClick.AddListener(action);
		}

		public virtual void RemoveClickAction(UnityAction action)
		{
			base.gameObject.GetOrAddComponent<UEClickHandler>().onClick.RemoveListener(action);
		}

		public void AddClickAction(UnityAction<BaseEventData> action)
		{
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.clickEvent.RemoveListener(action);
			clickHandler.clickEvent.AddListener(action);
		}

		public virtual void RemoveClickAction(UnityAction<BaseEventData> action)
		{
			base.gameObject.GetOrAddComponent<UEClickHandler>().clickEvent.RemoveListener(action);
		}

		/// <summary>
		/// Forwards the interval, default 0.5, and the once flag to the handler after removing any
		/// earlier registration of the same action.
		/// </summary>
		public void AddLongPressAction(UnityAction action, float intervalTime = 0.5f, bool isOnceAction = false)
		{
			this.RemoveLongPressAction(action);
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.AddLongPressAction(action, intervalTime, isOnceAction);
		}

		public void RemoveLongPressAction(UnityAction action)
		{
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.RemoveLongPressAction(action);
		}

		/// <summary>
		/// Same remove-then-add pattern on downEvent; the cached wrapper lets the remove hit the
		/// earlier registration.
		/// </summary>
		public void AddPointerDownAction(UnityAction<GameObject> action)
		{
			this.RemovePointerDownAction(action);
			UnityAction<BaseEventData> baseEventDataAction = this.GetBaseEventDataAction(action);
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.downEvent.AddListener(baseEventDataAction);
		}

		public void RemovePointerDownAction(UnityAction<GameObject> action)
		{
			UnityAction<BaseEventData> baseEventDataAction = this.GetBaseEventDataAction(action);
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.downEvent.RemoveListener(baseEventDataAction);
		}

		public void AddPointerDownAction(UnityAction action)
		{
			this.RemovePointerDownAction(action);
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.downEvent.AddListener(this.GetBaseEventDataAction(action));
		}

		public void RemovePointerDownAction(UnityAction action)
		{
			base.gameObject.GetOrAddComponent<UEClickHandler>().downEvent.RemoveListener(this.GetBaseEventDataAction(action));
		}

		public void AddPointerDownAction(UnityAction<BaseEventData> action)
		{
			this.RemovePointerDownAction(action);
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.downEvent.AddListener(action);
		}

		public void RemovePointerDownAction(UnityAction<BaseEventData> action)
		{
			base.gameObject.GetOrAddComponent<UEClickHandler>().downEvent.RemoveListener(action);
		}

		/// <summary>
		/// upEvent counterparts of the pointer-down methods, using the same wrapper caching.
		/// </summary>
		public void AddPointerUpAction(UnityAction<GameObject> action)
		{
			this.RemovePointerUpAction(action);
			UnityAction<BaseEventData> baseEventDataAction = this.GetBaseEventDataAction(action);
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.upEvent.AddListener(baseEventDataAction);
		}

		public void RemovePointerUpAction(UnityAction<GameObject> action)
		{
			UnityAction<BaseEventData> baseEventDataAction = this.GetBaseEventDataAction(action);
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.upEvent.RemoveListener(baseEventDataAction);
		}

		public void AddPointerUpAction(UnityAction action)
		{
			this.RemovePointerUpAction(action);
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.upEvent.AddListener(this.GetBaseEventDataAction(action));
		}

		public void RemovePointerUpAction(UnityAction action)
		{
			base.gameObject.GetOrAddComponent<UEClickHandler>().upEvent.RemoveListener(this.GetBaseEventDataAction(action));
		}

		public void AddPointerUpAction(UnityAction<BaseEventData> action)
		{
			this.RemovePointerUpAction(action);
			UEClickHandler clickHandler = base.gameObject.GetOrAddComponent<UEClickHandler>();
			clickHandler.upEvent.AddListener(action);
		}

		public void RemovePointerUpAction(UnityAction<BaseEventData> action)
		{
			base.gameObject.GetOrAddComponent<UEClickHandler>().upEvent.RemoveListener(action);
		}

		/// <summary>
		/// Drag callbacks go through AddTriggerListener and RemoveTriggerListener keyed by
		/// EventTriggerType rather than through UEClickHandler; parameterless ones use the cached
		/// wrapper.
		/// </summary>
		public void AddBeginDragAction(UnityAction action)
		{
			this.RemoveBeginDragAction(action);
			this.AddTriggerListener(EventTriggerType.BeginDrag, this.GetBaseEventDataAction(action));
		}

		public void RemoveBeginDragAction(UnityAction action)
		{
			this.RemoveTriggerListener(EventTriggerType.BeginDrag, this.GetBaseEventDataAction(action));
		}

		public void AddBeginDragAction(UnityAction<BaseEventData> action)
		{
			this.RemoveBeginDragAction(action);
			this.AddTriggerListener(EventTriggerType.BeginDrag, action);
		}

		public void RemoveBeginDragAction(UnityAction<BaseEventData> action)
		{
			this.RemoveTriggerListener(EventTriggerType.BeginDrag, action);
		}

		public void AddDragAction(UnityAction action)
		{
			this.RemoveDragAction(action);
			this.AddTriggerListener(EventTriggerType.Drag, this.GetBaseEventDataAction(action));
		}

		public void RemoveDragAction(UnityAction action)
		{
			this.RemoveTriggerListener(EventTriggerType.Drag, this.GetBaseEventDataAction(action));
		}

		public void AddDragAction(UnityAction<BaseEventData> action)
		{
			this.RemoveDragAction(action);
			this.AddTriggerListener(EventTriggerType.Drag, action);
		}

		public void RemoveDragAction(UnityAction<BaseEventData> action)
		{
			this.RemoveTriggerListener(EventTriggerType.Drag, action);
		}

		public void AddEndDragAction(UnityAction action)
		{
			this.RemoveEndDragAction(action);
			this.AddTriggerListener(EventTriggerType.EndDrag, this.GetBaseEventDataAction(action));
		}

		public void RemoveEndDragAction(UnityAction action)
		{
			this.RemoveTriggerListener(EventTriggerType.EndDrag, this.GetBaseEventDataAction(action));
		}

		public void AddEndDragAction(UnityAction<BaseEventData> action)
		{
			this.RemoveEndDragAction(action);
			this.AddTriggerListener(EventTriggerType.EndDrag, action);
		}

		public void RemoveEndDragAction(UnityAction<BaseEventData> action)
		{
			this.RemoveTriggerListener(EventTriggerType.EndDrag, action);
		}

		/// <summary>
		/// Virtual so subclasses can pick another key; an empty soundKey means silence.
		/// </summary>
		protected virtual void PlayClickSound()
		{
			this.PlaySoundByName(this.soundKey);
		}

		/// <summary>
		/// A null or empty name plays and logs nothing; a non-empty name with no OnPlayUISound
		/// subscriber logs an error instead of playing.
		/// </summary>
		protected void PlaySoundByName(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				if (UEDelegate.OnPlayUISound != null)
				{
					UEDelegate.OnPlayUISound(name);
					return;
				}
				Debug.LogError("播放声音的委托未初始化:UEDelegate.OnPlayUISound");
			}
		}

		/// <summary>
		/// Keyed by the caller's delegate; see GetBaseEventDataAction.
		/// </summary>
		private Dictionary<UnityAction, UnityAction<BaseEventData>> actionCacheDic = new Dictionary<UnityAction, UnityAction<BaseEventData>>();

		private Dictionary<UnityAction<GameObject>, UnityAction<BaseEventData>> actionGameObjectCacheDic = new Dictionary<UnityAction<GameObject>, UnityAction<BaseEventData>>();
	}
}
