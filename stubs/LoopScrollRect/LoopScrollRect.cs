// Stand-in for LoopScrollRect: a ScrollRect that shows copies of one template cell for a window
// of item indices, filled by a callback, and scrolls to an index over frames.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class LoopScrollRect : ScrollRect
    {
        public delegate void UpdateCellCallback(Transform cell, int index);

        public Transform Cell;
        public int totalCount;
        public bool isLoop;
        public UpdateCellCallback CellCallback;

        readonly List<(Transform cell, int index)> shown = new List<(Transform, int)>();
        int firstIndex;
        bool scrolling;
        int targetIndex;
        float scrollSpeed;

        bool Horizontal => horizontal && !vertical;

        float Along(Vector2 v) => Horizontal ? v.x : v.y;

        float CellSize => Cell is RectTransform r ? Along(r.rect.size) : 0f;

        int VisibleCount()
        {
            float cell = CellSize;
            if (viewport == null || cell <= 0f) return totalCount;
            return Mathf.CeilToInt(Along(viewport.rect.size) / cell);
        }

        /// <summary>Shows cells for the indices from offset that fit the viewport (and exist).</summary>
        public void RefillCells(int offset = 0, bool fillViewRect = false)
        {
            // Each refill destroys every shown cell and instantiates new copies of Cell, unlike
            // the real LoopScrollRect, which keeps its cells and reuses them as indices scroll in
            // and out of view.
            ClearCells();
            if (Cell == null || content == null || totalCount <= 0) return;
            firstIndex = offset;
            int count = VisibleCount();
            for (int i = offset; i < offset + count; i++)
            {
                if (!isLoop && (i < 0 || i >= totalCount)) continue;
                int index = ((i % totalCount) + totalCount) % totalCount;
                var go = Instantiate(Cell.gameObject, content);
                go.SetActive(true);
                shown.Add((go.transform, index));
                CellCallback?.Invoke(go.transform, index);
            }
        }

        public void RefreshCells()
        {
            foreach (var (cell, index) in shown.ToArray()) CellCallback?.Invoke(cell, index);
        }

        public void ClearCells()
        {
            foreach (var (cell, _) in shown) DestroyImmediate(cell.gameObject);
            shown.Clear();
        }

        /// <summary>Moves the content toward the index at speed units a second, showing the cells it passes.</summary>
        public void SrollToCell(int index, float speed)
        {
            if (totalCount <= 0 || (!isLoop && (index < 0 || index >= totalCount))) return;
            targetIndex = index;
            scrollSpeed = speed;
            scrolling = true;
        }

        void Update()
        {
            if (!scrolling || content == null) return;
            float cell = CellSize, target = targetIndex * cell;
            float now = Horizontal ? -content.anchoredPosition.x : content.anchoredPosition.y;
            float step = scrollSpeed * Time.deltaTime;
            float next = System.Math.Abs(target - now) <= step ? target : now + System.Math.Sign(target - now) * step;
            content.anchoredPosition = Horizontal ? new Vector2(-next, content.anchoredPosition.y) : new Vector2(content.anchoredPosition.x, next);
            int first = cell > 0f ? Mathf.FloorToInt(next / cell) : targetIndex;
            if (first != firstIndex || shown.Count == 0) RefillCells(first);
            if (next == target) scrolling = false;
            onValueChanged.Invoke(content.anchoredPosition);
        }
    }
}
