/*
 * Builds scroll views in code from a sized root with a ScrollRect, a stretched Viewport and a
 * Content child. It checks how UEScrollView and its vertical, horizontal and looping variants
 * create items, push padding and spacing into the viewport and layout group, size grid cells and
 * move to an index. Scroll fakes a user drag by calling ScrollRect.OnDrag directly, so the sound
 * hook installed by Host.Reset records the key played. The looping tests hand a callback to
 * SetItemCall and read which indices it was asked to fill.
 */
using System;
using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests
{
    public class ScrollViewTests
    {
        /// <summary>A scroll view of the given size whose viewport fills it and holds the content.</summary>
        static T View<T>(float width, float height, out RectTransform content) where T : Component
        {
            // The root's sizeDelta sets the view size, since its anchors are not stretched.
            var root = Host.Node("scroll");
            ((RectTransform)root.transform).sizeDelta = new Vector2(width, height);
            var view = root.AddComponent<T>();
            // The view component may already bring a ScrollRect; one is added only if missing.
            var scroll = root.GetComponent<ScrollRect>() ?? root.AddComponent<ScrollRect>();
            var viewport = (RectTransform)Host.Node("Viewport", root.transform).transform;
            // The viewport stretches over the whole root with zero size delta, so it starts as the
            // same size as the root; padding later shows up as its offsets.
            viewport.anchorMin = Vector2.zero;
            viewport.anchorMax = Vector2.one;
            viewport.sizeDelta = Vector2.zero;
            content = (RectTransform)Host.Node("Content", viewport).transform;
            scroll.viewport = viewport;
            scroll.content = content;
            return view;
        }

        /// <summary>
        /// OnDrag is called with no begin-drag first and a 12 unit vertical delta.
        /// </summary>
        static void Scroll(RectTransform content) =>
            content.GetComponentInParent<ScrollRect>().OnDrag(new PointerEventData(null) { delta = new Vector2(0, 12) });

        [Fact]
        public void GridScrollViewGrowsFromItsTemplateLaysOutAndScrolls()
        {
            Host.Reset();
            var view = View<UEScrollView>(500, 400, out var content);
            var grid = content.gameObject.AddComponent<GridLayoutGroup>();
            var fitter = content.gameObject.AddComponent<ContentSizeFitter>();
            view.listItem = Host.Node("template", content);
            ((RectTransform)view.listItem.transform).sizeDelta = new Vector2(80, 60);
            view.scrollviewMoveSound = "swish";
            EngineLoop.Tick(0.02f);

            // New items are copies of the template named item plus their index; GetItem returns
            // null for indices outside 0 to 3.
            view.itemCount = 4;
            Assert.Equal("item3", content.GetChild(3).name);
            Assert.Same(content.GetChild(2).gameObject, view.GetItem(2));
            Assert.Null(view.GetItem(4));
            Assert.Null(view.GetItem(-1));
            // Setting zero leaves one item, which is the template itself.
            view.itemCount = 0;
            Assert.Equal(1, view.itemCount);
            Assert.Same(view.listItem, view.GetItem(0));

            // Padding moves the viewport edges: left and right 10 give offsetMin.x 10 and
            // offsetMax.x -10, and up 4 gives offsetMax.y -4; layout padding goes to the
            // GridLayoutGroup instead.
            view.leftPadding = 10;
            view.rightPadding = 10;
            view.upPadding = 4;
            view.layoutLeftPadding = 5;
            Assert.Equal(new Vector2(10, 0), view.viewport.offsetMin);
            Assert.Equal(new Vector2(-10, -4), view.viewport.offsetMax);
            Assert.Equal(5, grid.padding.left);
            view.spacing = new Vector2(20, 6);
            // Vertical-only scrolling pins content to the top edge stretched across the width, and
            // the fitter sizes only the height to its preferred value.
            view.enableHorizontalScroll = false;
            view.enableVerticalScroll = true;
            Assert.Equal(new Vector2(0, 1), content.anchorMin);
            Assert.Equal(new Vector2(1, 1), content.anchorMax);
            Assert.Equal(ContentSizeFitter.FitMode.Unconstrained, fitter.horizontalFit);
            Assert.Equal(ContentSizeFitter.FitMode.PreferredSize, fitter.verticalFit);

            // Item 2 is placed 150 below the content's top; moveToIndex changes nothing until the
            // next tick, after which the content sits at 150 - 30 = 120.
            view.itemCount = 3;
            ((RectTransform)content.GetChild(2)).anchoredPosition = new Vector2(0, -150);
            view.moveToIndex(2);
            Assert.Equal(0f, content.anchoredPosition.y);
            EngineLoop.Tick(0.02f);
            Assert.Equal(150f - 30f, content.anchoredPosition.y);
            // Scrolling plays scrollviewMoveSound through the hook exactly once.
            Scroll(content);
            Assert.Equal(new[] { "swish" }, Host.Sounds);
        }

        [Fact]
        public void ColumnsAndRowsSizeTheCellsFromTheViewport()
        {
            Host.Reset();
            var view = View<UEScrollView>(500, 400, out var content);
            var grid = content.gameObject.AddComponent<GridLayoutGroup>();
            view.listItem = Host.Node("template");
            ((RectTransform)view.listItem.transform).sizeDelta = new Vector2(80, 60);
            view.layoutLeftPadding = 10;
            view.layoutRightPadding = 10;
            view.spacing = new Vector2(20, 10);
            // Three fixed columns share the width left in the 500-wide viewport: 500 - 10 - 10
            // layout padding = 480, minus two 20 spacings, divided by 3.
            view.columnCount = 3;
            Assert.Equal(GridLayoutGroup.Constraint.FixedColumnCount, grid.constraint);
            Assert.Equal((480f - 40f) / 3f, grid.cellSize.x, 3);

            // Setting rowCount replaces the column constraint, reported as columnCount 0; height
            // is 400 - 20 up padding = 380, minus one 10 spacing, divided by 2, which is 185.
            view.layoutUpPadding = 20;
            view.rowCount = 2;
            Assert.Equal(0, view.columnCount);
            Assert.Equal((380f - 10f) / 2f, grid.cellSize.y, 3);
            // This restores the template's width of 80 but keeps the row-derived height of 185;
            // rowCount 0 returns the grid to flexible.
            view.SetCellSizeToListItemOrigin();
            Assert.Equal(new Vector2(80, 185), grid.cellSize);
            view.rowCount = 0;
            Assert.Equal(GridLayoutGroup.Constraint.Flexible, grid.constraint);
        }

        [Fact]
        public void VerticalAndHorizontalViewsMakeBareItemsAndPlaySoundKey()
        {
            Host.Reset();
            var vertical = View<UEScrollView_Vertical>(300, 600, out var vContent);
            var vLayout = vContent.gameObject.AddComponent<VerticalLayoutGroup>();
            vertical.soundKey = "tick";
            var horizontal = View<UEScrollView_horizontal>(600, 300, out var hContent);
            var hLayout = hContent.gameObject.AddComponent<HorizontalLayoutGroup>();
            EngineLoop.Tick(0.02f);

            // No template is set, yet both views create items with scale one; shrinking the
            // horizontal view from 3 items to 1 leaves GetItem(1) null.
            vertical.itemCount = 2;
            horizontal.itemCount = 3;
            horizontal.itemCount = 1;
            Assert.Equal("item1", vContent.GetChild(1).name);
            Assert.Equal(Vector3.one, vContent.GetChild(1).localScale);
            Assert.Equal(1, horizontal.itemCount);
            Assert.Null(horizontal.GetItem(1));
            // Spacing goes straight to each layout group, downPadding lifts the vertical
            // viewport's bottom edge by 12, and layoutUpPadding becomes the horizontal layout's
            // top padding.
            vertical.spacing = 8;
            horizontal.spacing = 9;
            vertical.downPadding = 12;
            horizontal.layoutUpPadding = 3;
            Assert.Equal(8, vLayout.spacing);
            Assert.Equal(9, hLayout.spacing);
            Assert.Equal(12, vertical.viewport.offsetMin.y);
            Assert.Equal(3, hLayout.padding.top);
            // Turning off vertical scrolling on the horizontal view stretches its content to full
            // height with a zero bottom offset.
            horizontal.enableVerticalScroll = false;
            Assert.Equal(0f, hContent.offsetMin.y);
            Assert.Equal(1f, hContent.anchorMax.y);
            // The vertical view plays its soundKey when scrolled.
            Scroll(vContent);
            Assert.Equal(new[] { "tick" }, Host.Sounds);
        }

        /// <summary>
        /// Builds a vertical looping view with a 200 x 140 template cell and the given item count;
        /// each index the view asks its callback to fill is appended to shown.
        /// </summary>
        static UELoopScrollView Loop(float viewportHeight, int items, List<int> shown)
        {
            var view = View<UELoopScrollView>(200, viewportHeight, out var content);
            content.gameObject.AddComponent<GridLayoutGroup>();
            var cell = Host.Node("cell");
            ((RectTransform)cell.transform).sizeDelta = new Vector2(200, 140);
            view.isLoop = true;
            view.listItem = cell.transform;
            view.enableHorizontalScroll = false;
            view.itemCount = items;
            view.SetItemCall((t, i) => shown.Add(i));
            return view;
        }

        [Fact]
        public void LoopScrollViewFillsCellsThroughItsCallbackAndMovesToAnIndex()
        {
            Host.Reset();
            var shown = new List<int>();
            var view = Loop(600, 20, shown);
            EngineLoop.Tick(0.02f);
            // After one tick, the inner scrollRect holds the item count and uses the template as
            // its cell.
            Assert.Equal(20, view.scrollRect.totalCount);
            Assert.Same(view.listItem, view.scrollRect.Cell);

            // With 140-high cells, five cells cover the 600-high viewport, so refilling from 2
            // fills indices 2 to 6.
            view.RefillCells(2);
            Assert.Equal(new[] { 2, 3, 4, 5, 6 }, shown);
            Assert.Equal(5, view.scrollRect.content.childCount);
            Assert.Same(view.scrollRect.content.GetChild(4).gameObject, view.GetItem(4));
            Assert.Null(view.GetItem(10));
            shown.Clear();
            // RefreshCells fills the same visible indices again without moving; ClearItem then
            // removes every cell.
            view.RefreshCells();
            Assert.Equal(new[] { 2, 3, 4, 5, 6 }, shown);
            view.ClearItem();
            Assert.Equal(0, view.scrollRect.content.childCount);

            shown.Clear();
            // After two seconds of ticks, the content rests at 10 * 140 = 1400, and the last five
            // fills are indices 10 to 14.
            view.MoveToIndex(10, 1000);
            Host.Run(2f);
            Assert.Equal(1400f, view.scrollRect.content.anchoredPosition.y);
            Assert.Equal(new[] { 10, 11, 12, 13, 14 }, shown.GetRange(shown.Count - 5, 5));

            view.ClearItem();
            // With looping off, itemCount creates plain children named by index, as the other
            // views do.
            view.isLoop = false;
            view.itemCount = 3;
            Assert.Equal("item2", view.GetItem(2).name);
        }

        [Fact]
        public void RefillOffsetKeepsTheLastScreenFullUnlessItemsAreFewOrBothAxesScroll()
        {
            Host.Reset();
            var shown = new List<int>();
            var view = Loop(600, 20, shown);
            // With 20 items and five cells visible, a request for 18 starts at 20 - 5 = 15, so the
            // last screen stays full.
            view.RefillCells(18);
            Assert.Equal(15, shown[0]);

            shown.Clear();
            // With only 3 items, the requested start of 2 is kept as is.
            view.itemCount = 3;
            view.RefillCells(2);
            Assert.Equal(2, shown[0]);

            shown.Clear();
            view.itemCount = 20;
            // Once the horizontal axis scrolls as well, a request for 7 starts at 0.
            view.scrollRect.horizontal = true;
            view.RefillCells(7);
            Assert.Equal(0, shown[0]);
        }

        [Fact]
        public void LoopScrollViewWithoutATemplateLogsItsName()
        {
            Host.Reset();
            var view = View<UELoopScrollView>(200, 600, out _);
            view.isLoop = true;
            // With looping on and no template, the first tick writes a log line containing the
            // view object's name, scroll.
            Assert.Contains("scroll", Host.Log(() => EngineLoop.Tick(0.02f)));
        }
    }
}
