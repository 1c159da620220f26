/*
 * Wraps a ScrollRect whose content carries a HorizontalLayoutGroup, exposing item count, viewport
 * margins, layout padding, spacing and scroll axes as properties. scrollRect and layoutGroup are
 * looked up lazily and cached, and every other member reaches the hierarchy through them, so the
 * ScrollRect must sit on this GameObject and its content must hold the layout group. Items are the
 * content's children: itemCount clones listItem to add them and destroys from the end to remove
 * them, and GetItem indexes them in sibling order. Toggling either scroll axis also re-anchors the
 * content and switches its ContentSizeFitter mode.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

namespace DRABELIA
{
    public class UEScrollView_horizontal : UEContainer
    {
        /// <summary>
        /// Caches filled on first access by the scrollRect and layoutGroup properties.
        /// </summary>
        ScrollRect _scrollRect;
        HorizontalLayoutGroup _layoutGroup;

        /// <summary>
        /// item template
        /// </summary>
        public GameObject listItem;

        /// <summary>
        /// item count
        /// </summary>
        public int itemCount {
            get {
                // Counts every child of content, so a listItem template parented under content is
                // counted too.
                return layoutGroup.transform.childCount;
            }
            set {
                // Negative or unchanged values are ignored. Growing from 2 to 4 creates item2 and
                // item3; shrinking from 5 to 2 destroys the last three children.
                if (itemCount != value && value >= 0) {
                    for (int i = itemCount; i < value; i++) {
                        GameObject g = null;
                        if (listItem != null) {
                            // The clone is parented straight under content so the layout group
                            // positions it.
                            g = GameObject.Instantiate(listItem, layoutGroup.transform);
                        }
                        else {
                            // Without a template an empty RectTransform placeholder is made;
                            // SetParent keeps the world transform, so localScale is reset to one
                            // to undo any compensation for a scaled parent.
                            g = new GameObject();
                            var rectTransform = g.AddComponent<RectTransform>();
                            rectTransform.SetParent(layoutGroup.transform);
                            rectTransform.localScale = Vector3.one;
                        }
                        g.name = "item" + i;
                        // Activated explicitly, so a clone of an inactive template still shows.
                        g.SetActive(true);
                    }

                    // Removes the last child repeatedly until the child count reaches value.
                    for (;;) {
                        if (layoutGroup.transform.childCount <= value) {
                            break;
                        }
                        var transform = layoutGroup.transform.GetChild(layoutGroup.transform.childCount - 1);

                        // Stops if the last child is the template itself, so the template is never
                        // destroyed and childCount can stay above value.
                        if (listItem != null && listItem.transform == transform) {
                            break;
                        }
                        // DestroyImmediate lowers childCount within this loop; a deferred Destroy
                        // would leave the count unchanged and the loop would never end.
                        Object.DestroyImmediate(transform.gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// ScrollView左边距
        /// </summary>
        public float leftPadding {
            get {
                // Distance of the viewport's left edge from its anchors; the right and up
                // properties negate offsetMax so that a positive value always insets inward.
                return viewport.offsetMin.x;
            }
            set {
                // Skips the write when the value is already approximately equal, so an unchanged
                // value leaves the viewport untouched.
                if (Mathf.Approximately(leftPadding, value)) {
                    return;
                }

                viewport.offsetMin = viewport.offsetMin.SetX(value);
            }
        }

        /// <summary>
        /// ScrollView右边距
        /// </summary>
        public float rightPadding {
            get {
                // Setting rightPadding to 10 stores -10 as offsetMax.x, pulling the viewport's
                // right edge 10 units in.
                return -viewport.offsetMax.x;
            }
            set {
                if (Mathf.Approximately(rightPadding, value)) {
                    return;
                }

                viewport.offsetMax = viewport.offsetMax.SetX(-value);
            }
        }

        /// <summary>
        /// ScrollView上面边距
        /// </summary>
        public float upPadding {
            get {
                // Top inset works the same way: an upPadding of 20 becomes an offsetMax.y of -20.
                return -viewport.offsetMax.y;
            }
            set {
                if (Mathf.Approximately(upPadding, value)) {
                    return;
                }
                viewport.offsetMax = viewport.offsetMax.SetY(-value);
            }
        }

        /// <summary>
        /// ScrollView下面边距
        /// </summary>
        public float downPadding {
            get {
                return viewport.offsetMin.y;
            }
            set {
                if (Mathf.Approximately(downPadding, value)) {
                    return;
                }

                viewport.offsetMin = viewport.offsetMin.SetY(value);
            }
        }

        /// <summary>
        /// layout左边内填充
        /// </summary>
        public int layoutLeftPadding {
            get {
                // Reads and writes the layout group's padding offsets directly, in integer units,
                // unlike the float viewport margins.
                return layoutGroup.padding.left;
            }
            set {
                if (layoutLeftPadding == value) {
                    return;
                }
                layoutGroup.padding.left = value;
            }
        }

        /// <summary>
        /// layout右边内填充
        /// </summary>
        public int layoutRightPadding {
            get {
                return layoutGroup.padding.right;
            }
            set {
                if (layoutRightPadding == value) {
                    return;
                }
                layoutGroup.padding.right = value;
            }
        }

        /// <summary>
        /// layout上边内填充
        /// </summary>
        public int layoutUpPadding {
            get {
                return layoutGroup.padding.top;
            }
            set {
                if (layoutUpPadding == value) {
                    return;
                }

                layoutGroup.padding.top = value;
            }
        }

        /// <summary>
        /// layout下边内填充
        /// </summary>
        public int layoutDownPadding {
            get {
                return layoutGroup.padding.bottom;
            }
            set {
                if (layoutDownPadding == value) {
                    return;
                }
                layoutGroup.padding.bottom = value;
            }
        }

        /// <summary>
        /// ScrollView
        /// </summary>
        public ScrollRect scrollRect {
            get {
                // Looked up once on this GameObject and cached.
                if (_scrollRect == null) {
                    _scrollRect = GetComponent<ScrollRect>();
                }
                return _scrollRect;
            }
        }

        /// <summary>
        /// ScrollView视口
        /// </summary>
        public RectTransform viewport {
            get {
                return scrollRect.viewport;
            }
        }

        /// <summary>
        /// ScrollView layout
        /// </summary>
        public HorizontalLayoutGroup layoutGroup {
            get {
                if (_layoutGroup == null) {
                    // Taken from the ScrollRect's content; it is null if content lacks a
                    // HorizontalLayoutGroup, and every item, padding and spacing member depends on
                    // it.
                    _layoutGroup = scrollRect.content.GetComponent<HorizontalLayoutGroup>();
                }
                return _layoutGroup;
            }
        }

        /// <summary>
        /// 是否可以横向滑动
        /// </summary>
        public bool enableHorizontalScroll {
            get {
                return scrollRect.horizontal;
            }
            set {
                // The fitter is re-applied only here, so setting the flag directly on scrollRect
                // leaves the content layout as it was.
                scrollRect.horizontal = value;
                SetHorizontalFitter();
            }
        }

        public override void FillContent()
        {
            base.FillContent();
            // Plays a sound on every scroll position change: scrollviewMoveSound when it is set,
            // otherwise the inherited soundKey.
            scrollRect.onValueChanged.AddListener(value => {
                string soundKey = this.soundKey;
                if (!string.IsNullOrEmpty(this.scrollviewMoveSound)) {
                    soundKey = this.scrollviewMoveSound;
                }
                this.PlaySoundByName(soundKey);
            });
        }

        /// <summary>
        /// When horizontal scrolling is on, the content's x anchors are pinned to the left and the
        /// fitter sizes its width to the items, so the content can grow past the viewport. When it
        /// is off, the content is stretched to the parent width with zero offsets and the fitter
        /// leaves width alone.
        /// </summary>
        private void SetHorizontalFitter() {
            if (scrollRect.horizontal) {
                RectTransform rectTransform = layoutGroup.transform as RectTransform;
                rectTransform.anchorMin = rectTransform.anchorMin.SetX(0);
                rectTransform.anchorMax = rectTransform.anchorMax.SetX(0);

                // The fitter is optional; without one, only the anchors change.
                var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null) {
                    contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                }
            }
            else {
                {
                    var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                    if (contentSizeFitter != null) {
                        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                    }
                }
                RectTransform rectTransform = layoutGroup.transform as RectTransform;
                rectTransform.anchorMin = rectTransform.anchorMin.SetX(0);
                rectTransform.anchorMax = rectTransform.anchorMax.SetX(1);
                rectTransform.offsetMin = rectTransform.offsetMin.SetX(0);
                rectTransform.offsetMax = rectTransform.offsetMax.SetX(0);
            }
        }

        /// <summary>
        /// 是否可以纵向滑动
        /// </summary>
        public bool enableVerticalScroll {
            get {
                return scrollRect.vertical;
            }
            set {
                scrollRect.vertical = value;
                SetVerticalFitter();
            }
        }

        /// <summary>
        /// Vertical counterpart: pins the content to the top edge and sizes its height from the
        /// items when vertical scrolling is on, and otherwise stretches it to full height with zero
        /// offsets.
        /// </summary>
        private void SetVerticalFitter() {
            if (scrollRect.vertical) {
                RectTransform rectTransform = layoutGroup.transform as RectTransform;
                rectTransform.anchorMin = rectTransform.anchorMin.SetY(1);
                rectTransform.anchorMax = rectTransform.anchorMax.SetY(1);

                var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null) {
                    contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
                }
            }
            else {
                {
                    var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                    if (contentSizeFitter != null) {
                        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
                    }
                }
                RectTransform rectTransform = layoutGroup.transform as RectTransform;
                rectTransform.anchorMin = rectTransform.anchorMin.SetY(0);
                rectTransform.anchorMax = rectTransform.anchorMax.SetY(1);
                rectTransform.offsetMin = rectTransform.offsetMin.SetY(0);
                rectTransform.offsetMax = rectTransform.offsetMax.SetY(0);
            }
        }

        /// <summary>
        /// layout间距
        /// </summary>
        public float spacing {
            get {
                return layoutGroup.spacing;
            }
            set {
                if (layoutGroup.spacing != value) {
                    layoutGroup.spacing = value;
                }
            }
        }

        /// <summary>
        /// 滚动条移动时音效key
        /// </summary>
        public string scrollviewMoveSound;

        /// <summary>
        /// 获取Item节点
        /// </summary>
        /// <param name="idx">索引</param>
        /// <returns>返回item GameObject</returns>
        public GameObject GetItem(int idx) {
            // Out-of-range indices return null instead of throwing; the index is sibling order
            // under content, which includes the template if it lives there.
            if (idx < 0 || idx >= itemCount) {
                return null;
            }

            return layoutGroup.transform.GetChild(idx).gameObject;
        }
    }
}
