/*
 * Wraps a Toggle on the same GameObject, plays a sound on each value change, and lets callers add
 * or remove value-change handlers. The sound depends on the new state, falling back to the
 * inherited soundKey when the name for that state is empty.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRABELIA
{
    [RequireComponent(typeof(Toggle))]
    public class UEToggle : UEElement
    {
        private Toggle _toggle;
        public Toggle toggle
        {
            get
            {
                if (_toggle == null)
                {
                    _toggle = GetComponent<Toggle>();
                }
                return _toggle;
            }
        }

        public bool isOn
        {
            get
            {
                return toggle.isOn;
            }
            set
            {
                // Writes only when the state differs, so setting the same state raises no
                // onValueChanged.
                if (isOn != value)
                {
                    toggle.isOn = value;
                }
            }
        }

        private Text _label;
        public Text label
        {
            get
            {
                if (_label == null)
                {
                    // Expects a child named Label that holds a Text.
                    var tran = this.transform.Find("Label");
                    _label = tran.gameObject.GetComponent<Text>();
                }
                return _label;
            }
        }

        public string selectedSound;
        public string noSelectedSound;

        public override void FillContent()
        {
            base.FillContent();
            // Adds one more sound listener on each call.
            toggle.onValueChanged.AddListener((selected) =>
            {
                string sound = soundKey;
                if (selected)
                {
                    if (!string.IsNullOrEmpty(selectedSound))
                    {
                        sound = selectedSound;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(noSelectedSound))
                    {
                        sound = noSelectedSound;
                    }
                }
                PlaySoundByName(sound);
            });
        }

        public void AddToggleAction(UnityAction<bool> action)
        {
            if (toggle != null)
            {
                // Removing first keeps the same delegate from being registered twice.
                toggle.onValueChanged.RemoveListener(action);
                toggle.onValueChanged.AddListener(action);
            }
        }
        
        public void RemoveToggleAction(UnityAction<bool> action)
        {
            if (toggle != null)
            {
                toggle.onValueChanged.RemoveListener(action);
            }
        }
    }
}
