/*
 * Wraps a ScrollRect whose content carries a GridLayoutGroup, and exposes item count, paddings,
 * spacing and row or column counts as plain properties. The scrollRect and layoutGroup getters
 * look up and cache the components on first use, and nearly every other member reaches the grid
 * through them. The ScrollRect and the content's GridLayoutGroup must therefore exist before any
 * property is used. Padding, spacing and row or column setters all end in AutoSetCellSize, which
 * stretches cells to fill the content's parent along the constrained axis. Items are built from
 * listItem or as bare RectTransforms and addressed by child index, which moveToIndex reads after
 * waiting one frame for layout.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRABELIA
{
    public class UEScrollView : UEContainer
    {
        /////<summary>
        /////item预制体，程序生成item用，如果为null，就是程序直接生成item节点
        /////</summary>
        public GameObject listItem;
        /// <summary>
        /// Sound name played on every scroll position change; when empty, FillContent falls back to
        /// the inherited soundKey.
        /// </summary>
        public string scrollviewMoveSound;

        /// <summary>
        /// Filled on first access by scrollRect; the ScrollRect must sit on this same GameObject.
        /// </summary>
        private ScrollRect _scrollRect;
        /// <summary>
        /// Filled by layoutGroup from scrollRect.content; the list items are the children of that
        /// content transform.
        /// </summary>
        private GridLayoutGroup _layoutGroup;

        /// <summary>
        /// 设置item列表个数
        /// </summary>
        public int itemCount
        {
            // Counts every child of the content, so any non-item child there is counted too and
            // shifts the indices used by GetItem and moveToIndex.
            get => layoutGroup.transform.childCount;
            set
            {
                // Negative values and unchanged counts are ignored. Growing appends new children,
                // and shrinking destroys children from the end.
                if (itemCount == value || value < 0)
                    return;
                //实例化
                for (int i = itemCount; i < value; i++)
                {
                    GameObject newItem = null;
                    if (listItem != null)
                    {
                        // A prefab copy is created directly under the content, so the grid lays it
                        // out.
                        newItem = UnityEngine.Object.Instantiate(listItem, layoutGroup.transform);
                    }
                    else
                    {
                        // Without a prefab a bare GameObject gets a RectTransform. SetParent keeps
                        // the world transform by default, so local scale is reset to one
                        // afterwards.
                        newItem = new GameObject();
                        RectTransform rect = newItem.AddComponent<RectTransform>();
                        rect.SetParent(layoutGroup.transform);
                        rect.localScale = Vector3.one;
                    }
                    newItem.name = "item" + i;
                    // Activated explicitly, so a prefab stored inactive still yields visible
                    // items.
                    newItem.SetActive(true);
                }

                //清理
                while (layoutGroup.transform.childCount > value)
                {
                    var child = layoutGroup.transform.GetChild(layoutGroup.transform.childCount - 1);
                    if (listItem != null)
                    {
                        // If the prefab itself sits under the content as the last child, removal
                        // stops there and the template survives, which can leave more children
                        // than requested.
                        if (listItem.transform == child)
                            break;
                    }
                    // The while condition relies on childCount dropping at once, which
                    // DestroyImmediate provides.
                    UnityEngine.Object.DestroyImmediate(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Scrolls the content so the item at index comes into view. Only indices from 1 to
        /// itemCount-1 are acted on, so 0 and out-of-range values do nothing.
        /// </summary>
        public void moveToIndex(int index)
        {
            if (index < 1 || index >= itemCount)
                return;
            // Positioning runs in a coroutine so it can wait a frame, and StartCoroutine needs
            // this GameObject to be active.
            StartCoroutine(waitForLayoutInitialization(index));
        }

        private IEnumerator waitForLayoutInitialization(int index)
        {
            // One frame of delay lets the layout system place newly created items before their
            // anchoredPosition is read.
            yield return null;
            RectTransform content = scrollRect.content;
            RectTransform curRect = content.GetComponent<RectTransform>();
            RectTransform targetRect = content.GetChild(index).GetComponent<RectTransform>();
            // Acts only when exactly one scroll axis is enabled; with both or neither enabled, the
            // content is left where it is.
            if (scrollRect.horizontal != scrollRect.vertical)
            {
                if (scrollRect.horizontal)
                {
                    // The content shifts left by the item's x minus half its width, e.g. a target
                    // at x=300 with width 100 gives -300+50=-250.
                    float offet = -targetRect.anchoredPosition.x + targetRect.sizeDelta.x / 2;
                    curRect.anchoredPosition = new Vector2(offet, curRect.anchoredPosition.y);
                }
                else
                {
                    // Vertical grids place children at negative y from the top, e.g. a target at
                    // y=-400 with height 80 gives 400-40=360, which moves the content up.
                    float offet = -targetRect.anchoredPosition.y - targetRect.sizeDelta.y / 2;
                    curRect.anchoredPosition = new Vector2(curRect.anchoredPosition.x, offet);
                }
            }
        }

        /////<summary>
        /////左侧边距
        /////</summary>
        public float leftPadding
        {
            // The four padding properties inset the viewport from the ScrollRect edges by editing
            // its offsets; left is offsetMin.x as stored.
            get => viewport.offsetMin.x;
            set
            {
                // The approximate check skips redundant writes and the cell-size recalculation
                // that follows them.
                if (Mathf.Approximately(leftPadding, value))
                    return;
                viewport.offsetMin = viewport.offsetMin.SetX(value);
                // Cells are recomputed because the size they are measured against may have
                // changed.
                AutoSetCellSize();
            }
        }

        /////<summary>
        /////右侧边距
        /////</summary>
        public float rightPadding
        {
            // offsetMax.x is negative for an inset, so it is negated to expose a positive padding:
            // setting 10 stores -10.
            get => -viewport.offsetMax.x;
            set
            {
                if (Mathf.Approximately(rightPadding, value))
                    return;
                viewport.offsetMax = viewport.offsetMax.SetX(-value);
                AutoSetCellSize();
            }
        }

        /////<summary>
        /////上侧边距
        /////</summary>
        public float upPadding
        {
            // Same sign flip as rightPadding, on the y axis of offsetMax.
            get => -viewport.offsetMax.y;
            set
            {
                if (Mathf.Approximately(upPadding, value))
                    return;
                viewport.offsetMax = viewport.offsetMax.SetY(-value);
                AutoSetCellSize();
            }
        }

        /////<summary>
        /////下侧边距
        /////</summary>
        public float downPadding
        {
            // Bottom inset is offsetMin.y, stored with no sign change.
            get => viewport.offsetMin.y;
            set
            {
                if (Mathf.Approximately(downPadding, value))
                    return;
                viewport.offsetMin = viewport.offsetMin.SetY(value);
                AutoSetCellSize();
            }
        }

        /////<summary>
        /////列表左侧边距
        /////</summary>
        public int layoutLeftPadding
        {
            // The layout paddings edit GridLayoutGroup.padding. AutoSetCellSize subtracts left and
            // right, or top and bottom, from the available size.
            get => layoutGroup.padding.left;
            set
            {
                if (layoutLeftPadding == value)
                    return;
                layoutGroup.padding.left = value;
                AutoSetCellSize();
            }
        }

        /////<summary>
        /////列表右侧边距
        /////</summary>
        public int layoutRightPadding
        {
            get => layoutGroup.padding.right;
            set
            {
                if (layoutRightPadding == value)
                    return;
                layoutGroup.padding.right = value;
                AutoSetCellSize();
            }
        }

        /////<summary>
        /////列表上侧边距
        /////</summary>
        public int layoutUpPadding
        {
            get => layoutGroup.padding.top;
            set
            {
                if (layoutUpPadding == value)
                    return;
                layoutGroup.padding.top = value;
                AutoSetCellSize();
            }
        }

        /////<summary>
        /////列表下侧边距
        /////</summary>
        public int layoutDownPadding
        {
            get => layoutGroup.padding.bottom;
            set
            {
                if (layoutDownPadding == value)
                    return;
                layoutGroup.padding.bottom = value;
                AutoSetCellSize();
            }
        }

        /////<summary>
        /////ScrollRect
        /////</summary>
        public ScrollRect scrollRect
        {
            get
            {
                if (_scrollRect == null)
                {
                    // Looked up on this GameObject; if none is found the field stays null and the
                    // lookup is retried on the next access.
                    _scrollRect = GetComponent<ScrollRect>();
                }
                return _scrollRect;
            }
        }

        /////<summary>
        /////Viewport
        /////</summary>
        public RectTransform viewport => scrollRect.viewport;

        /////<summary>
        /////LayoutGroup
        /////</summary>
        public GridLayoutGroup layoutGroup
        {
            get
            {
                if (_layoutGroup == null)
                {
                    // Taken from the ScrollRect's content, which must hold a GridLayoutGroup for
                    // the item and layout members to work.
                    _layoutGroup = scrollRect.content.GetComponent<GridLayoutGroup>();
                }
                return _layoutGroup;
            }
        }

        /////<summary>
        /////是否启用横向滚动,false情况下会中断拖动事件
        /////</summary>
        public bool enableHorizontalScroll
        {
            // Toggling horizontal scrolling also re-anchors the content and switches its
            // ContentSizeFitter horizontal mode through SetHorizontalFitter.
            get => scrollRect.horizontal;
            set
            {
                scrollRect.horizontal = value;
                SetHorizontalFitter();
            }
        }
        /// <summary>
        /// Adds one listener per call that plays a sound on each scroll value change.
        /// </summary>
        public override void FillContent()
        {
            base.FillContent();
            scrollRect.onValueChanged.AddListener((value) =>
            {
                // scrollviewMoveSound overrides the inherited soundKey when it is not empty.
                string sound = soundKey;
                if (!string.IsNullOrEmpty(scrollviewMoveSound))
                {
                    sound = scrollviewMoveSound;
                }
                PlaySoundByName(sound);
            });
        }
        private void SetHorizontalFitter()
        {
            // With horizontal scrolling the content is pinned to the left edge and sized to its
            // preferred width, so it can be wider than the viewport. Without it, the content
            // stretches across its parent's full width with zero offsets.
            if (scrollRect.horizontal)
            {
                (layoutGroup.transform as RectTransform).anchorMin = (layoutGroup.transform as RectTransform).anchorMin.SetX(0);
                (layoutGroup.transform as RectTransform).anchorMax = (layoutGroup.transform as RectTransform).anchorMax.SetX(0);
                var fitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (fitter != null)
                    fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                var fitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (fitter != null)
                    fitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                (layoutGroup.transform as RectTransform).anchorMin = (layoutGroup.transform as RectTransform).anchorMin.SetX(0);
                (layoutGroup.transform as RectTransform).anchorMax = (layoutGroup.transform as RectTransform).anchorMax.SetX(1);
                (layoutGroup.transform as RectTransform).offsetMin = (layoutGroup.transform as RectTransform).offsetMin.SetX(0);
                (layoutGroup.transform as RectTransform).offsetMax = (layoutGroup.transform as RectTransform).offsetMax.SetX(0);
            }
        }

        /////<summary>
        /////是否启用竖向滚动,false情况下会中断拖动事件
        /////</summary>
        public bool enableVerticalScroll
        {
            get => scrollRect.vertical;
            set
            {
                scrollRect.vertical = value;
                // Applies the matching anchors and fitter mode for the new vertical setting.
                SetVerticalFitter();
            }
        }
        private void SetVerticalFitter()
        {
            // With vertical scrolling the content is pinned to the top and sized to its preferred
            // height. Without it, the content stretches over its parent's full height.
            if (scrollRect.vertical)
            {
                (layoutGroup.transform as RectTransform).anchorMin = (layoutGroup.transform as RectTransform).anchorMin.SetY(1);
                (layoutGroup.transform as RectTransform).anchorMax = (layoutGroup.transform as RectTransform).anchorMax.SetY(1);
                var fitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (fitter != null)
                    fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                var fitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (fitter != null)
                    fitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
                (layoutGroup.transform as RectTransform).anchorMin = (layoutGroup.transform as RectTransform).anchorMin.SetY(0);
                (layoutGroup.transform as RectTransform).anchorMax = (layoutGroup.transform as RectTransform).anchorMax.SetY(1);
                (layoutGroup.transform as RectTransform).offsetMin = (layoutGroup.transform as RectTransform).offsetMin.SetY(0);
                (layoutGroup.transform as RectTransform).offsetMax = (layoutGroup.transform as RectTransform).offsetMax.SetY(0);
            }
        }

        /////<summary>
        /////列表item间距
        /////</summary>
        public Vector2 spacing
        {
            get => layoutGroup.spacing;
            set
            {
                // Only a changed spacing is written to the grid and triggers a cell-size update.
                if (!layoutGroup.spacing.Approximately(value))
                {
                    layoutGroup.spacing = value;
                    AutoSetCellSize();
                }
            }
        }

        /////<summary>
        /////列表列数量
        /////</summary>
        public int columnCount
        {
            // Reports 0 unless the grid uses a fixed column count. columnCount and rowCount share
            // the single constraintCount, so setting one replaces the other.
            get
            {
                if (layoutGroup.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
                    return 0;
                return layoutGroup.constraintCount;
            }
            set
            {
                if (columnCount == value)
                    return;
                // A positive value switches the grid to a fixed column count. Zero or a negative
                // value reverts to Flexible only when columns were the active constraint, so a row
                // constraint is left untouched.
                if (value > 0)
                {
                    layoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                    layoutGroup.constraintCount = value;
                    AutoSetCellSize();
                }
                else if (value <= 0 && layoutGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
                {
                    layoutGroup.constraint = GridLayoutGroup.Constraint.Flexible;
                }
            }
        }

        /////<summary>
        /////列表行数量
        /////</summary>
        public int rowCount
        {
            get
            {
                if (layoutGroup.constraint != GridLayoutGroup.Constraint.FixedRowCount)
                    return 0;
                return layoutGroup.constraintCount;
            }
            set
            {
                if (rowCount == value)
                    return;
                // Mirrors columnCount: a positive value fixes the row count, and a non-positive
                // one clears only a row constraint.
                if (value > 0)
                {
                    layoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                    layoutGroup.constraintCount = value;
                    AutoSetCellSize();
                }
                else if (value <= 0 && layoutGroup.constraint == GridLayoutGroup.Constraint.FixedRowCount)
                {
                    layoutGroup.constraint = GridLayoutGroup.Constraint.Flexible;
                }
            }
        }

        /////<summary>
        /////自动设置item的大小(需要赋值 rowCount 或 columnCount)
        /////</summary>
        private void AutoSetCellSize()
        {
            // The column constraint wins when set. Cell width is the parent's width minus the
            // layout paddings and the gaps between columns, shared equally. E.g. width 500,
            // paddings 10 and 10, 3 columns and spacing 20 give (480-40)/3 ≈ 146.67.
            if (columnCount > 0)//自动设置横向列数
            {
                float targetWith = (layoutGroup.transform.parent as RectTransform).GetUISize().AddX(-layoutLeftPadding - layoutRightPadding).x;
                layoutGroup.cellSize = layoutGroup.cellSize.SetX((targetWith - (columnCount - 1) * spacing.x) / columnCount);
            }
            else if (rowCount > 0)//自动设置竖向列数
            {
                // The row case does the same on height. Only the constrained axis of cellSize
                // changes; the other axis keeps its value.
                float targetHeight = (layoutGroup.transform.parent as RectTransform).GetUISize().AddY(-layoutUpPadding - layoutDownPadding).y;
                layoutGroup.cellSize = layoutGroup.cellSize.SetY((targetHeight - (rowCount - 1) * spacing.y) / rowCount);
            }
        }

        /// <summary>
        /// Resets the cell size to the prefab's sizeDelta, then stretches the constrained axis.
        /// Without a prefab RectTransform only the stretch applies.
        /// </summary>
        public void SetCellSizeToListItemOrigin()
        {
            if (listItem != null && listItem.GetComponent<RectTransform>() != null)
            {
                layoutGroup.cellSize = listItem.GetComponent<RectTransform>().sizeDelta;
            }
            AutoSetCellSize();
        }

        /////<summary>
        /////寻找某个item，如果idx超出范围返回null
        /////</summary>
        public GameObject GetItem(int idx)
        {
            if (idx < 0 || idx >= itemCount)
                return null;
            // The index maps straight to child order under the content.
            return layoutGroup.transform.GetChild(idx).gameObject;
        }
    }
}
