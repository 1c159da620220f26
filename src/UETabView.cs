/*
 * Drives a tab bar: buttons under one container and panels under another, where choosing index i
 * shows panel i and marks button i as selected. The two groups come from serialized fields or are
 * found by child name. Their children are cached into arrays by position, so button and panel
 * order must line up. Setting currentIndex hides everything, clamps the index, then shows the
 * chosen pair. FillContent wires each button's click, asking the optional check callback from
 * SetCheckConditionAction before switching.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
    [RequireComponent(typeof(UETabView))]
    public class UETabView : UEContainer
    {
        /////<summary>
        /////同一时间是否允许都设置成关闭状态
        /////</summary>
        public bool allowSwitchOff = false;
        /// <summary>
        /// -1 means no tab is selected.
        /// </summary>
        [SerializeField]
        private int _currentIndx = -1;
        [SerializeField]
        private UEContainer _buttonGroup = null;
        [SerializeField]
        private UEContainer _panelGroup = null;

        /// <summary>
        /// Built lazily from the groups' children and cleared when count changes.
        /// </summary>
        private UEButton[] _buttons;
        private UEContainer[] _panels;

        /// <summary>
        /// Optional gate called with the clicked index; when null, every switch is allowed.
        /// </summary>
        private Func<int, bool> CheckAcion;
        /// <summary>
        /// Called in place of switching when the gate rejects a click.
        /// </summary>
        private Action<int> noSwitchAction;

        public int count
        {
            get
            {
                // The tab count is the number of button children, and panels are indexed with the
                // same count.
                if (buttonGroup == null)
                    return 0;
                return buttonGroup.transform.childCount;
            }
            set
            {
                // Resizing is skipped when there is no button group or it has no children.
                // Afterwards the cached arrays are dropped so they are rebuilt from the new
                // children.
                if (buttonGroup == null || buttonGroup.transform.childCount == 0)
                    return;
                buttonGroup.transform.SetChildCount(value, true);
                if (panelGroup != null)
                    panelGroup.transform.SetChildCount(value, true);
                _buttons = null;
                _panels = null;
            }
        }
        /////<summary>
        /////切换到某节点
        /////</summary>
        public int currentIndex
        {
            get => _currentIndx;
            set
            {
                // Assigning the current index again does nothing.
                if (_currentIndx != value)
                {
                    for (int i = 0; i < panels.Length; i++)
                    {
                        panels[i].gameObject.SetActive(false);
                    }
                    for (int i = 0; i < buttons.Length; i++)
                    {
                        SetSelect(buttons[i], false);
                    }
                    _currentIndx = value;
                    if (_currentIndx < 0)
                    {
                        // A negative value means no selection only when allowSwitchOff is set;
                        // otherwise it selects the first tab.
                        _currentIndx = allowSwitchOff ? -1 : 0;
                    }
                    if (_currentIndx >= count)
                    {
                        // Values that are too large select the last tab, e.g. with 3 tabs 7
                        // becomes 2. With 0 tabs any value ends at -1 and nothing is shown.
                        _currentIndx = count - 1;
                    }
                    if (_currentIndx >= 0)
                    {
                        SetSelect(buttons[_currentIndx], true);
                        // Panels are toggled only when a panel group exists; a button is always
                        // required at the chosen index.
                        if (panelGroup != null)
                            panels[_currentIndx].gameObject.SetActive(true);
                    }
                }
            }
        }

        /////<summary>
        /////标签组件
        /////</summary>
        public UEContainer buttonGroup
        {
            get
            {
                if (_buttonGroup == null)
                {
                    // Found by the child name ButtonGroup when not assigned in the inspector.
                    _buttonGroup = transform.FindUEComponent<UEContainer>("ButtonGroup");
                }
                return _buttonGroup;
            }
            set => _buttonGroup = value;
        }
        /////<summary>
        /////面板组件
        /////</summary>
        public UEContainer panelGroup
        {
            get
            {
                if (_panelGroup == null)
                {
                    _panelGroup = transform.FindUEComponent<UEContainer>("ContainerGroup");
                }

                return _panelGroup;
            }
            set => _panelGroup = value;
        }

        public UEButton[] buttons
        {
            get
            {
                if (_buttons == null)
                {
                    _buttons = new UEButton[count];
                    for (int i = 0; i < _buttons.Length; i++)
                    {
                        _buttons[i] = buttonGroup.transform.GetChildComponent<UEButton>(i);
                    }
                }
                return _buttons;
            }
        }

        public UEContainer[] panels
        {
            get
            {
                if (_panels == null)
                {
                    // Without a panel group the array is empty, so the hide loop in currentIndex
                    // skips it.
                    _panels = new UEContainer[panelGroup != null ? count : 0];
                    for (int i = 0; i < _panels.Length; i++)
                    {
                        _panels[i] = panelGroup.transform.GetChildComponent<UEContainer>(i);
                    }
                }
                return _panels;
            }
        }

        public override void FillContent()
        {
            base.FillContent();
            // Without switch-off permission, a tab view with no selection starts on the first tab.
            if (!allowSwitchOff && currentIndex < 0)
                currentIndex = 0;
            for (int i = 0; i < buttons.Length; i++)
            {
                // Copies i so each click closure keeps its own index.
                int idx = i;
                buttons[i].AddClickAction(() =>
                {
                    if (isCanSwitch(idx))
                    {
                        currentIndex = idx;
                    }
                    else if (noSwitchAction != null)
                    {
                        noSwitchAction(idx);
                    }
                });
            }
        }

        /// <summary>
        /// Selected state shows the selection node and hides the title and the button's Image;
        /// unselected reverses this.
        /// </summary>
        private void SetSelect(UEButton button, bool select)
        {
            if (button.selectNode != null)
                button.selectNode.gameObject.SetActive(select);
            button.title.gameObject.SetActive(!select);
            Image img = null;
            if (button.gameObject.HasComponent<Image>(out img, false))
            {
                img.enabled = !select;
            }
        }

        public void Reset()
        {
            // Goes through currentIndex, so it does nothing if the index is already at the target.
            currentIndex = allowSwitchOff ? -1 : 0;
        }

        public void SetCheckConditionAction(Func<int, bool> fun, Action<int> action = null)
        {
            CheckAcion = fun;
            noSwitchAction = action;
        }

        private bool isCanSwitch(int index)
        {
            // A null gate allows every switch.
            return CheckAcion == null || CheckAcion(index);
        }
    }
}
