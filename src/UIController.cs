/*
 * Runs a list of ControllerTab pages one after another. SetSelectedIndex opens a page and gives it
 * PageDone as its callback, and PageDone opens the next index. After the last page, the controller
 * resets itself and raises OnComplete. selectedIndex is -1 whenever no page is running.
 */
using System.Collections.Generic;
namespace DRABELIA
{
    public class UIController
    {
        public List<ControllerTab> ctrlTabList = new List<ControllerTab>();
        public string ctrlName;
        public AutoPlayTimingType autoPlayType;

        public event System.Action OnComplete;
        public int pageCount
        {
            get { return ctrlTabList.Count; }
        }

        public int selectedIndex
        {
            get { return _selectedIndex; }
        }
        /// <summary>
        /// -1 means the controller has not started or has already finished.
        /// </summary>
        private int _selectedIndex = -1;
        private ControllerTab currentPage;

        public UIController(string ctrlName, AutoPlayTimingType autoPlayType)
        {
            this.ctrlName = ctrlName;
            this.autoPlayType = autoPlayType;
        }

        /// <summary>
        /// 设置从第几个状态开始
        /// </summary>
        public void SetSelectedIndex(int index)
        {
            // Only the upper bound is checked. An index at or past pageCount is silently ignored,
            // so Play on an empty controller does nothing and OnComplete never fires. A negative
            // index reaches the list indexer, which throws.
            if (index < pageCount)
            {
                _selectedIndex = index;
                ChangePage(_selectedIndex);
            }
        }

        private void ChangePage(int index)
        {
            currentPage = ctrlTabList[index];
            // PageDone is handed to the tab as its completion callback, which chains the pages
            // together.
            currentPage.Open(PageDone);
        }

        public ControllerTab AddTab(string name, float delayTime)
        {
            ctrlTabList.Add(new ControllerTab(name, delayTime));
            // Returns the new tab so the caller can configure it.
            return ctrlTabList[ctrlTabList.Count - 1];
        }
        /// <summary>
        /// 获取指定索引的ControllerTab
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>ControllerTab实例</returns>
        public ControllerTab GetTab(int index)
        {
            if (index >= 0 && index < pageCount)
            {
                return ctrlTabList[index];
            }
            return null;
        }

        public void AddComplete(System.Action action)
        {
            OnComplete += action;
        }

        public void RemoveComplete(System.Action action)
        {
            OnComplete -= action;
        }

        public void Play()
        {
            SetSelectedIndex(0);
        }

        public void RePlay()
        {
            Revert();
            SetSelectedIndex(0);
        }

        private void PageDone()
        {
            if (selectedIndex < pageCount - 1)
            {
                SetSelectedIndex(selectedIndex + 1);
            }
            else
            {
                UnityEngine.Debug.Log("所有的控制状态执行完毕");
                // Reset runs before OnComplete, so a handler that calls Play again starts cleanly
                // from index 0.
                Reset();
                if (OnComplete != null)
                {
                    OnComplete();
                }
            }
        }

        /// <summary>
        /// 立马关闭结束
        /// </summary>
        public void EndImmediately()
        {
            if (currentPage != null)
            {
                currentPage.EndImmediately();
            }
        }

        public void Reset()
        {
            currentPage = null;
            _selectedIndex = -1;
            for (int i = 0; i < ctrlTabList.Count; i++)
            {
                ctrlTabList[i].Reset();
            }
        }

        public void Revert()
        {
            _selectedIndex = -1;
            // Reverts from the last tab to the first, so where tabs restore the same property, the
            // first tab's value is applied last. Unlike Reset, this keeps currentPage.
            for (int i = ctrlTabList.Count - 1; i >= 0; i--)
            {
                ctrlTabList[i].Revert();
            }
        }
    }
}
