/*
 * Wraps a LoopScrollRect and the GridLayoutGroup on its content so the list can run in two modes.
 * In loop mode the scroll rect recycles cells built from one template and reports totalCount.
 * Otherwise the grid holds real children that the itemCount setter creates and destroys. Setters
 * for padding, spacing and the row or column constraint write straight to the viewport offsets or
 * the grid, then call AutoSetCellSize, which in non-loop mode stretches cells to fill the
 * content's parent. The scroll-direction setters re-anchor the content and switch its
 * ContentSizeFitter, and both components are looked up lazily and cached.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRABELIA
{
	[RequireComponent(typeof(LoopScrollRect))]
	public class UELoopScrollView : UEContainer
	{
		/// <summary>
		/// Keeps the serialized flag and the scroll rect's own isLoop in step; every count, sizing
		/// and fill path branches on this value.
		/// </summary>
		public bool isLoop
		{
			get
			{
				return this._isLoop;
			}
			set
			{
				this._isLoop = value;
				this.scrollRect.isLoop = value;
			}
		}

		/// <summary>
		/// The template cell; setting it also hands it to the scroll rect as Cell, so the assigned
		/// value must not be null.
		/// </summary>
		public Transform listItem
		{
			get
			{
				return this._listItem;
			}
			set
			{
				this._listItem = value;
				this.scrollRect.Cell = value.transform;
			}
		}

		/// <summary>
		/// In loop mode this is the virtual count the scroll rect recycles cells over; otherwise it
		/// is the number of real children under the grid, so a template kept inside the grid is
		/// counted as well.
		/// </summary>
		public int itemCount
		{
			get
			{
				if (this.isLoop)
				{
					return this.scrollRect.totalCount;
				}
				else
				{
					return this.layoutGroup.transform.childCount;
				}
			}
			set
			{
				if (this.isLoop)
				{
					this.scrollRect.totalCount = value;
				}
				else
				{
					// Negative values and the current count are ignored. Growing clones the
					// template under the grid, or makes a bare RectTransform at unit scale when
					// there is none, and names each new item by its index: going from 2 to 4 adds
					// item2 and item3.
					if (this.itemCount != value && value >= 0)
					{
						for (int i = this.itemCount; i < value; i++)
						{
							GameObject item = null;
							if (this.listItem != null)
							{
								item = UnityEngine.Object.Instantiate(this.listItem.gameObject, this.layoutGroup.transform);
							}
							else
							{
								item = new GameObject();
								RectTransform rectTransform = item.AddComponent<RectTransform>();
								rectTransform.SetParent(this.layoutGroup.transform);
								rectTransform.localScale = Vector3.one;
							}
							item.name = "item" + i;
						}
						// Shrinking destroys children from the last one backwards and stops if it
						// reaches the template, so the template survives and the count can stay
						// above the requested value. DestroyImmediate makes childCount drop inside
						// the loop; a deferred destroy would leave it unchanged.
						while (this.layoutGroup.transform.childCount > value)
						{
							Transform child = this.layoutGroup.transform.GetChild(this.layoutGroup.transform.childCount - 1);
							if (this.listItem != null && this.listItem.transform == child)
							{
								break;
							}
							UnityEngine.Object.DestroyImmediate(child.gameObject);
						}
					}
				}
			}
		}

		/// <summary>
		/// Outer paddings are the viewport's offsets from its anchors. Left and bottom read
		/// offsetMin directly, while right and top are the negated offsetMax, so a right padding of
		/// 10 is stored as offsetMax.x = -10.
		/// </summary>
		public float leftPadding
		{
			get
			{
				return this.viewport.offsetMin.x;
			}
			set
			{
				// The approximate comparison skips redundant writes and cell-size recomputes.
				if (!Mathf.Approximately(this.leftPadding, value))
				{
					this.viewport.offsetMin = this.viewport.offsetMin.SetX(value);
					this.AutoSetCellSize();
				}
			}
		}

		public float rightPadding
		{
			get
			{
				return -this.viewport.offsetMax.x;
			}
			set
			{
				if (!Mathf.Approximately(this.rightPadding, value))
				{
					this.viewport.offsetMax = this.viewport.offsetMax.SetX(-value);
					this.AutoSetCellSize();
				}
			}
		}

		public float upPadding
		{
			get
			{
				return -this.viewport.offsetMax.y;
			}
			set
			{
				if (!Mathf.Approximately(this.upPadding, value))
				{
					this.viewport.offsetMax = this.viewport.offsetMax.SetY(-value);
					this.AutoSetCellSize();
				}
			}
		}

		public float downPadding
		{
			get
			{
				return this.viewport.offsetMin.y;
			}
			set
			{
				if (!Mathf.Approximately(this.downPadding, value))
				{
					this.viewport.offsetMin = this.viewport.offsetMin.SetY(value);
					this.AutoSetCellSize();
				}
			}
		}

		/// <summary>
		/// Inner paddings live on the grid's RectOffset and are subtracted from the parent size in
		/// AutoSetCellSize.
		/// </summary>
		public int layoutLeftPadding
		{
			get
			{
				return this.layoutGroup.padding.left;
			}
			set
			{
				if (this.layoutLeftPadding != value)
				{
					this.layoutGroup.padding.left = value;
					this.AutoSetCellSize();
				}
			}
		}

		public int layoutRightPadding
		{
			get
			{
				return this.layoutGroup.padding.right;
			}
			set
			{
				if (this.layoutRightPadding != value)
				{
					this.layoutGroup.padding.right = value;
					this.AutoSetCellSize();
				}
			}
		}

		public int layoutUpPadding
		{
			get
			{
				return this.layoutGroup.padding.top;
			}
			set
			{
				if (this.layoutUpPadding != value)
				{
					this.layoutGroup.padding.top = value;
					this.AutoSetCellSize();
				}
			}
		}

		public int layoutDownPadding
		{
			get
			{
				return this.layoutGroup.padding.bottom;
			}
			set
			{
				if (this.layoutDownPadding != value)
				{
					this.layoutGroup.padding.bottom = value;
					this.AutoSetCellSize();
				}
			}
		}

		/// <summary>
		/// Cached on first access; the RequireComponent attribute keeps a LoopScrollRect on this
		/// object.
		/// </summary>
		public LoopScrollRect scrollRect
		{
			get
			{
				if (this._scrollRect == null)
				{
					this._scrollRect = base.GetComponent<LoopScrollRect>();
				}
				return this._scrollRect;
			}
		}

		public RectTransform viewport
		{
			get
			{
				return this.scrollRect.viewport;
			}
		}

		/// <summary>
		/// Looked up on the scroll rect's content; nearly every member here reads it, so the
		/// content is expected to carry a GridLayoutGroup.
		/// </summary>
		public GridLayoutGroup layoutGroup
		{
			get
			{
				if (this._layoutGroup == null)
				{
					this._layoutGroup = this.scrollRect.content.GetComponent<GridLayoutGroup>();
				}
				return this._layoutGroup;
			}
		}

		public bool enableHorizontalScroll
		{
			get
			{
				return this.scrollRect.horizontal;
			}
			set
			{
				this.scrollRect.horizontal = value;
				this.SetHorizontalFitter();
			}
		}

		/// <summary>
		/// With horizontal scrolling on, the content is anchored to the left edge with zero anchor
		/// width and any fitter sizes it to its preferred width, so it can outgrow the viewport.
		/// With it off, the content stretches across its parent with zero horizontal offsets and
		/// the fitter stops controlling width.
		/// </summary>
		private void SetHorizontalFitter()
		{
			if (this.scrollRect.horizontal)
			{
				RectTransform rectTransform = this.layoutGroup.transform as RectTransform;
				rectTransform.anchorMin = rectTransform.anchorMin.SetX(0f);
				rectTransform.anchorMax = rectTransform.anchorMax.SetX(0f);
				ContentSizeFitter fitter = this.layoutGroup.GetComponent<ContentSizeFitter>();
				if (fitter != null)
				{
					fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
				}
			}
			else
			{
				ContentSizeFitter fitter = this.layoutGroup.GetComponent<ContentSizeFitter>();
				if (fitter != null)
				{
					fitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
				}
				RectTransform rectTransform = this.layoutGroup.transform as RectTransform;
				rectTransform.anchorMin = rectTransform.anchorMin.SetX(0f);
				rectTransform.anchorMax = rectTransform.anchorMax.SetX(1f);
				rectTransform.offsetMin = rectTransform.offsetMin.SetX(0f);
				rectTransform.offsetMax = rectTransform.offsetMax.SetX(0f);
			}
		}

		public bool enableVerticalScroll
		{
			get
			{
				return this.scrollRect.vertical;
			}
			set
			{
				this.scrollRect.vertical = value;
				this.SetVerticalFitter();
			}
		}

		/// <summary>
		/// Mirrors the horizontal case on the y axis: scrolling anchors the content to the top edge
		/// and lets the fitter grow its height, while no scrolling stretches it to the full parent
		/// height.
		/// </summary>
		private void SetVerticalFitter()
		{
			if (this.scrollRect.vertical)
			{
				RectTransform rectTransform = this.layoutGroup.transform as RectTransform;
				rectTransform.anchorMin = rectTransform.anchorMin.SetY(1f);
				rectTransform.anchorMax = rectTransform.anchorMax.SetY(1f);
				ContentSizeFitter fitter = this.layoutGroup.GetComponent<ContentSizeFitter>();
				if (fitter != null)
				{
					fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
				}
			}
			else
			{
				ContentSizeFitter fitter = this.layoutGroup.GetComponent<ContentSizeFitter>();
				if (fitter != null)
				{
					fitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
				}
				RectTransform rectTransform = this.layoutGroup.transform as RectTransform;
				rectTransform.anchorMin = rectTransform.anchorMin.SetY(0f);
				rectTransform.anchorMax = rectTransform.anchorMax.SetY(1f);
				rectTransform.offsetMin = rectTransform.offsetMin.SetY(0f);
				rectTransform.offsetMax = rectTransform.offsetMax.SetY(0f);
			}
		}

		public Vector2 spacing
		{
			get
			{
				return this.layoutGroup.spacing;
			}
			set
			{
				// Spacing enters the cell-size formula once per gap between cells, hence the
				// recompute when it changes.
				if (!this.layoutGroup.spacing.Approximately(value))
				{
					this.layoutGroup.spacing = value;
					this.AutoSetCellSize();
				}
			}
		}

		/// <summary>
		/// Reads as 0 unless the grid uses FixedColumnCount. A positive value switches to
		/// FixedColumnCount, replacing any fixed row count, while 0 or less only falls back to
		/// Flexible if columns were the active constraint.
		/// </summary>
		public int columnCount
		{
			get
			{
				if (this.layoutGroup.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
				{
					return 0;
				}
				else
				{
					return this.layoutGroup.constraintCount;
				}
			}
			set
			{
				if (this.columnCount != value)
				{
					if (value > 0)
					{
						this.layoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
						this.layoutGroup.constraintCount = value;
						this.AutoSetCellSize();
					}
					else
					{
						if (this.layoutGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
						{
							this.layoutGroup.constraint = GridLayoutGroup.Constraint.Flexible;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same scheme as columnCount on the row axis; both share constraintCount, so at most one
		/// of the two reads non-zero.
		/// </summary>
		public int rowCount
		{
			get
			{
				if (this.layoutGroup.constraint != GridLayoutGroup.Constraint.FixedRowCount)
				{
					return 0;
				}
				else
				{
					return this.layoutGroup.constraintCount;
				}
			}
			set
			{
				if (this.rowCount != value)
				{
					if (value > 0)
					{
						this.layoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
						this.layoutGroup.constraintCount = value;
						this.AutoSetCellSize();
					}
					else
					{
						if (this.layoutGroup.constraint == GridLayoutGroup.Constraint.FixedRowCount)
						{
							this.layoutGroup.constraint = GridLayoutGroup.Constraint.Flexible;
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs only in non-loop mode, and columns take priority over rows. Cell width is (parent
		/// width minus left and right inner padding minus (columns - 1) * spacing.x) / columns: a
		/// parent of 500, paddings of 10 and 10, spacing 20 and 3 columns give (480 - 40) / 3 ≈
		/// 146.67. The other axis of cellSize is left unchanged.
		/// </summary>
		private void AutoSetCellSize()
		{
			if (!this.isLoop)
			{
				if (this.columnCount > 0)
				{
					float targetWidth = (this.layoutGroup.transform.parent as RectTransform).GetUISize().AddX(-this.layoutLeftPadding - this.layoutRightPadding).x;
					this.layoutGroup.cellSize = this.layoutGroup.cellSize.SetX((targetWidth - (this.columnCount - 1) * this.spacing.x) / this.columnCount);
				}
				else
				{
					if (this.rowCount > 0)
					{
						float targetHeight = (this.layoutGroup.transform.parent as RectTransform).GetUISize().AddY(-this.layoutUpPadding - this.layoutDownPadding).y;
						this.layoutGroup.cellSize = this.layoutGroup.cellSize.SetY((targetHeight - (this.rowCount - 1) * this.spacing.y) / this.rowCount);
					}
				}
			}
		}

		/// <summary>
		/// Resets the cell size to the template's sizeDelta, then lets AutoSetCellSize overwrite
		/// the constrained axis, so only the free axis keeps the template's size.
		/// </summary>
		public void SetCellSizeToListItemOrigin()
		{
			if (this.listItem != null && this.listItem.GetComponent<RectTransform>() != null)
			{
				this.layoutGroup.cellSize = this.listItem.GetComponent<RectTransform>().sizeDelta;
			}
			this.AutoSetCellSize();
		}

		/// <summary>
		/// Returns null outside the grid's children (in loop mode itemCount is the virtual count and
		/// only the shown cells are children); otherwise the grid child at that sibling index.
		/// </summary>
		public GameObject GetItem(int idx)
		{
			if (idx < 0 || idx >= this.layoutGroup.transform.childCount)
			{
				return null;
			}
			else
			{
				return this.layoutGroup.transform.GetChild(idx).gameObject;
			}
		}

		public void MoveToIndex(int index, float speed = 1000f)
		{
			this.scrollRect.SrollToCell(index, speed);
		}

		public void SetItemCall(LoopScrollRect.UpdateCellCallback call)
		{
			this.scrollRect.CellCallback = call;
		}

		public void ClearItem()
		{
			this.scrollRect.ClearCells();
		}

		public void RefillCells(int offset = 0)
		{
			// The offset is kept only when exactly one scroll direction is enabled; otherwise it
			// becomes 0.
			if (base.GetComponent<LoopScrollRect>().horizontal != base.GetComponent<LoopScrollRect>().vertical)
			{
				// With a positive offset and a cell template, the visible count is ceil(viewport
				// size / cell size) along the scroll axis, and the offset is capped at itemCount
				// minus that count so the last screen stays full. A 600 viewport with 140 cells
				// shows 5, so with 20 items an offset of 18 becomes 15; if there are fewer items
				// than visible cells, the offset is left unchanged.
				if (offset > 0 && base.GetComponent<LoopScrollRect>().Cell != null)
				{
					int visibleCount = 0;
					if (base.GetComponent<LoopScrollRect>().horizontal)
					{
						visibleCount = Mathf.CeilToInt(this.viewport.GetComponent<RectTransform>().GetUISize().x / base.GetComponent<LoopScrollRect>().Cell.GetComponent<RectTransform>().GetUISize().x);
					}
					else
					{
						visibleCount = Mathf.CeilToInt(this.viewport.GetComponent<RectTransform>().GetUISize().y / base.GetComponent<LoopScrollRect>().Cell.GetComponent<RectTransform>().GetUISize().y);
					}
					if (this.itemCount - visibleCount >= 0)
					{
						offset = offset > this.itemCount - visibleCount ? this.itemCount - visibleCount : offset;
					}
				}
			}
			else
			{
				offset = 0;
			}
			this.scrollRect.RefillCells(offset, false);
		}

		public void RefreshCells()
		{
			this.scrollRect.RefreshCells();
		}

		/// <summary>
		/// In loop mode this pushes the serialized template into the scroll rect; with no template
		/// and no existing Cell it only logs an error naming this object. Non-loop mode does
		/// nothing here.
		/// </summary>
		public override void FillContent()
		{
			if (this.isLoop)
			{
				if (this.listItem != null)
				{
					this.scrollRect.Cell = this.listItem;
				}
				else
				{
					if (this.scrollRect.Cell == null)
					{
						Debug.LogErrorFormat("{0}未设置初始列表项", base.gameObject.name);
					}
				}
			}
		}

		/// <summary>
		/// Defaults to recycling mode.
		/// </summary>
		[SerializeField]
		private bool _isLoop = true;

		[SerializeField]
		private Transform _listItem;

		private LoopScrollRect _scrollRect;

		private GridLayoutGroup _layoutGroup;
	}
}
