/*
 * Drives a vertical list built on a ScrollRect whose content carries a VerticalLayoutGroup, and
 * exposes the item count, viewport insets, layout padding, spacing and scroll directions as
 * properties. The ScrollRect is looked up on this object and the layout group on its content; both
 * are cached on first use, and every other member depends on that hierarchy. Setting itemCount
 * grows the list by cloning listItem under the content, or by adding bare RectTransforms, and
 * shrinks it by destroying trailing children. Turning a scroll direction on or off re-anchors the
 * content and switches its ContentSizeFitter along that axis, and FillContent adds a scroll sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
    public class UEScrollView_Vertical: UEContainer
    {
        /// <summary>
        /// When this template sits under the content itself, itemCount counts it, and as the last
        /// child it stops the shrink loop.
        /// </summary>
        public GameObject listItem; /*列表单个元素模板*/
        public string scrollviewMoveSound;

        /// <summary>
        /// Counts every child of the content, so a template or any other object placed there is
        /// included.
        /// </summary>
        public int itemCount
        {
            get
            {
                return layoutGroup.transform.childCount;
            }
            set
            {
                // Negative values and the current count are ignored. For any other value only one
                // of the grow loop and the shrink loop does work.
                if (itemCount != value && value >= 0)
                {
                    // Growing from 2 to 5 runs i = 2, 3 and 4 and appends item2, item3 and item4.
                    for (int i = itemCount; i < value; i++)
                    {
                        GameObject item;

                        if (listItem != null)
                        {
                            item = Instantiate(listItem, layoutGroup.transform);
                        }
                        else
                        {
                            // Without a template, an empty object with a RectTransform is used.
                            // SetParent keeps the world transform, so localScale is reset to one
                            // afterwards.
                            item = new GameObject();
                            var itemTrans = item.AddComponent<RectTransform>();
                            itemTrans.SetParent(layoutGroup.transform);
                            itemTrans.localScale = Vector3.one;
                        }
                        item.name = "item" + i;
                        // Activated because the template may be kept inactive so that it does not
                        // show as a row itself.
                        item.SetActive(true);
                    }

                    // DestroyImmediate lowers childCount at once. A deferred Destroy would leave
                    // the children in place until the end of the frame, and this loop would not
                    // end.
                    while (layoutGroup.transform.childCount > value)
                    {
                        Transform trans = layoutGroup.transform.GetChild(layoutGroup.transform.childCount - 1);

                        // If the last child is the template, the loop stops and leaves more
                        // children than requested rather than destroying the template.
                        if (listItem != null && listItem.transform == trans)
                        {
                            break;
                        }
                        else
                        {
                            DestroyImmediate(trans.gameObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Viewport insets map onto its offsets. Left and down read offsetMin directly, while right
        /// and up read offsetMax negated, so positive numbers pull the viewport inward; for
        /// example, rightPadding = 10 stores offsetMax.x = -10.
        /// </summary>
        public float leftPadding
        {
            get
            {
                return viewport.offsetMin.x;
            }
            set
            {
                // Mathf.Approximately skips rewriting the offset when it already matches the
                // requested value within float tolerance.
                if (Mathf.Approximately(leftPadding, value))
                {
                    return;
                }

                viewport.offsetMin = viewport.offsetMin.SetX(value);
            }
        }

        public float rightPadding
        {
            get
            {
                return -viewport.offsetMax.x;
            }
            set
            {
                if (Mathf.Approximately(rightPadding, value))
                {
                    return;
                }

                viewport.offsetMax = viewport.offsetMax.SetX(-value);
            }
        }

        public float upPadding
        {
            get
            {
                return -viewport.offsetMax.y;
            }
            set
            {
                if (Mathf.Approximately(upPadding, value))
                {
                    return;
                }

                viewport.offsetMax = viewport.offsetMax.SetY(-value);
            }
        }

        public float downPadding
        {
            get
            {
                return viewport.offsetMin.y;
            }
            set
            {
                if (Mathf.Approximately(downPadding, value))
                {
                    return;
                }

                viewport.offsetMin = viewport.offsetMin.SetY(value);
            }
        }

        /// <summary>
        /// Layout padding is held in whole pixels in the layout group's RectOffset and written
        /// field by field. An equal value returns early.
        /// </summary>
        public int layoutLeftPadding
        {
            get
            {
                return layoutGroup.padding.left;
            }
            set
            {
                if (layoutLeftPadding == value)
                {
                    return;
                }

                layoutGroup.padding.left = value;
            }
        }

        public int layoutRightPadding
        {
            get
            {
                return layoutGroup.padding.right;
            }
            set
            {
                if (layoutRightPadding == value)
                {
                    return;
                }

                layoutGroup.padding.right = value;
            }
        }

        public int layoutUpPadding
        {
            get
            {
                return layoutGroup.padding.top;
            }
            set
            {
                if (layoutUpPadding == value)
                {
                    return;
                }

                layoutGroup.padding.top = value;
            }
        }

        public int layoutDownPadding
        {
            get
            {
                return layoutGroup.padding.bottom;
            }
            set
            {
                if (layoutDownPadding == value)
                {
                    return;
                }

                layoutGroup.padding.bottom = value;
            }
        }

        private ScrollRect _scrollRect;
        public ScrollRect scrollRect
        {
            get
            {
                if (_scrollRect == null)
                    _scrollRect = GetComponent<ScrollRect>();
                return _scrollRect;
            }
        }

        public RectTransform viewport
        {
            get
            {
                return scrollRect.viewport;
            }
        }

        /// <summary>
        /// Taken from scrollRect.content. If the content has no VerticalLayoutGroup, the field
        /// stays null, the lookup repeats on each access, and members that use
        /// layoutGroup.transform throw.
        /// </summary>
        private VerticalLayoutGroup _layoutGroup;
        public VerticalLayoutGroup layoutGroup
        {
            get
            {
                if (_layoutGroup == null)
                    _layoutGroup = scrollRect.content.GetComponent<VerticalLayoutGroup>();
                return _layoutGroup;
            }
        }

        /// <summary>
        /// Setting this also reruns SetHorizontalFitter, so the content's anchors and width fitting
        /// follow the new state.
        /// </summary>
        public bool enableHorizontalScroll
        {
            get
            {
                return scrollRect.horizontal;
            }
            set
            {
                scrollRect.horizontal = value;
                SetHorizontalFitter();
            }
        }
        /// <summary>
        /// Each call adds another listener to the ScrollRect. The scroll sound uses
        /// scrollviewMoveSound when it is set and soundKey otherwise.
        /// </summary>
        public override void FillContent()
        {
            base.FillContent();
            scrollRect.onValueChanged.AddListener((value) =>
            {
                var soundKeySelf = soundKey;

                if (!string.IsNullOrEmpty(scrollviewMoveSound))
                {
                    soundKeySelf = scrollviewMoveSound;
                }
                PlaySoundByName(soundKeySelf);
            });
        }
        /// <summary>
        /// With horizontal scrolling, the content's x anchors collapse to the left edge and its
        /// width follows the layout's preferred size, so it can grow past the viewport. Without it,
        /// the anchors stretch from 0 to 1 with zero side offsets, so the content matches its
        /// parent's width.
        /// </summary>
        private void SetHorizontalFitter()
        {
            if (scrollRect.horizontal)
            {
                var rectTransform = layoutGroup.transform as RectTransform;
                rectTransform.anchorMin = rectTransform.anchorMin.SetX(0);
                rectTransform.anchorMax = rectTransform.anchorMax.SetX(0);

                var vf = layoutGroup.GetComponent<ContentSizeFitter>();
                if (vf != null)
                {
                    vf.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                }
            }
            else
            {
                var fitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (fitter != null)
                {
                    fitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                }

                var rectTransform = layoutGroup.transform as RectTransform;
                rectTransform.anchorMin = rectTransform.anchorMin.SetX(0);
                rectTransform.anchorMax = rectTransform.anchorMax.SetX(1);
                rectTransform.offsetMin = rectTransform.offsetMin.SetX(0);
                rectTransform.offsetMax = rectTransform.offsetMax.SetX(0);
            }
        }

        public bool enableVerticalScroll
        {
            get
            {
                return scrollRect.vertical;
            }
            set
            {
                scrollRect.vertical = value;
                SetVerticalFitter();
            }
        }

        /// <summary>
        /// Follows the same pattern on the y axis. When scrolling vertically, the content is pinned
        /// to the top edge (anchor y = 1) and takes its preferred height, so rows extend downward;
        /// otherwise it stretches to the parent's full height.
        /// </summary>
        private void SetVerticalFitter()
        {
            if (scrollRect.vertical)
            {
                var rectTransform = layoutGroup.transform as RectTransform;
                rectTransform.anchorMin = rectTransform.anchorMin.SetY(1);
                rectTransform.anchorMax = rectTransform.anchorMax.SetY(1);

                var hf = layoutGroup.GetComponent<ContentSizeFitter>();
                if (hf != null)
                {
                    hf.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
                }
            }
            else
            {
                var fitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (fitter != null)
                {
                    fitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
                }

                var rectTransform = layoutGroup.transform as RectTransform;
                rectTransform.anchorMin = rectTransform.anchorMin.SetY(0);
                rectTransform.anchorMax = rectTransform.anchorMax.SetY(1);
                rectTransform.offsetMin = rectTransform.offsetMin.SetY(0);
                rectTransform.offsetMax = rectTransform.offsetMax.SetY(0);
            }
        }

        /// <summary>
        /// The spacing between rows is written only when it differs from the current value.
        /// </summary>
        public float spacing
        {
            get
            {
                return layoutGroup.spacing;
            }
            set
            {
                if (layoutGroup.spacing != value)
                {
                    layoutGroup.spacing = value;
                }
            }
        }

        /// <summary>
        /// Returns null for indexes outside 0 to itemCount - 1. The index is a child position, so a
        /// template under the content takes a slot.
        /// </summary>
        public GameObject GetItem(int idx)
        {
            if (idx < 0 || idx >= itemCount)
            {
                return null;
            }

            return layoutGroup.transform.GetChild(idx).gameObject;
        }
    }
}
