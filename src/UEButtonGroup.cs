/*
 * Keeps one selection among child UEButtons: each click passes an optional check, then either
 * moves currentIndex or hands the refused index to a callback, and the currentIndex setter redraws
 * every button.
 */
using System;
using UnityEngine;

namespace DRABELIA
{
    [AddComponentMenu("UE/UE ButtonGroup")]
    public class UEButtonGroup : UEContainer
    {
        [Header("允许不选中任何按钮")]
        public bool allowSwitchOff;
        [Header("是否控制按钮背景")]
        public bool selectedDisplayBackground;
        
        private UEButton[] _buttons;
        /// <summary>
        /// Cached on first access, inactive children included; buttons added later are missed.
        /// </summary>
        public UEButton[] buttons => _buttons ??= transform.GetComponentsInChildren<UEButton>(true);

        private Func<int, bool> CheckAcion;
        private Action<int> noSwitchAction;
        
        public override void FillContent()
        {
            base.FillContent();
            for (var i = 0; i < buttons.Length; i++)
            {
                // The copy gives each closure its own index instead of the shared loop variable's
                // final value.
                var idx = i;
                buttons[i].AddClickAction(()=>
                {
                    if (isCanSwitch(idx))
                    {
                        currentIndex = idx;
                    }
                    else
                    {
                        noSwitchAction?.Invoke(idx);
                    }
                });
            }

            // Runs the setter so the serialized index is shown.
            currentIndex = _currentIndx;
        }

        public void Reset()
        {
            currentIndex = allowSwitchOff ? -1 : 0;
        }

        [SerializeField]private int _currentIndx = -1;
        public int currentIndex
        {
            get => _currentIndx;
            set
            {
                for (int i = 0; i < buttons.Length; i++) buttons[i].SetSelect(false, selectedDisplayBackground);
                _currentIndx = value;
                if (_currentIndx < 0) _currentIndx = allowSwitchOff ? -1 : 0;
                // With three buttons, 5 becomes 2; -3 becomes 0 unless switch-off is allowed; with
                // no buttons the result is -1, selecting nothing.
                _currentIndx = Mathf.Min(_currentIndx, buttons.Length - 1);
                if (_currentIndx > -1) buttons[_currentIndx].SetSelect(true, selectedDisplayBackground);
            }
        }

        public void SetCheckConditionAction(Func<int, bool> fun,Action<int> action = null)
        {
            CheckAcion = fun;
            noSwitchAction = action;
        }

        private bool isCanSwitch(int index)
        {
            // Without a check, every click switches.
            return CheckAcion == null || CheckAcion.Invoke(index);
        }
    }
}
