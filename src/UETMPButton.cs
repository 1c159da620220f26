/*
 * Extends a uGUI Button with a TextMeshPro title, a background image and a selection overlay.
 * FillContent registers PlayClickSound as a click action, and that method picks a key from
 * soundStateList depending on whether the element is gray. The title, normal node and images are
 * found on first use and cached, and background depends on normalNode. SetSelect swaps between the
 * selected and normal visuals.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
    [RequireComponent(typeof(Button))]
    public class UETMPButton : UEElement
    {

        Button _button;
        public Button button
        {
            get
            {
                if (_button == null)
                {
                    _button = GetComponent<Button>();
                }
                return _button;
            }
        }

        /// <summary>
        /// Index 0 is used in the normal state and index 1 in the gray state. A missing or empty
        /// entry falls back to soundKey.
        /// </summary>
        public List<string> soundStateList;

        [SerializeField] private TextMeshProUGUI _title;
        public TextMeshProUGUI title
        {
            get
            {
                if (_title == null)
                {
                    // Searched for by the child name "Text (TMP)" only when nothing was assigned
                    // in the inspector.
                    _title = UnityExtensions.FindComponent<TextMeshProUGUI>(transform, "Text (TMP)");
                }
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        Image _buttonImage;
        public Image buttonImage
        {
            get
            {
                if (_buttonImage == null)
                {
                    _buttonImage = GetComponent<Image>();
                }
                return _buttonImage;
            }
            set
            {
                _buttonImage = value;
            }
        }
        Image _background;
        public Image background
        {
            get
            {
                if (_background == null)
                {
                    // Read from normalNode's Image. While normalNode is missing, this stays null
                    // and the lookup is retried on the next read.
                    _background = normalNode != null ? normalNode.GetComponent<Image>() : null;
                }
                return _background;
            }
        }
        [SerializeField] Transform _normalNode;
        public Transform normalNode
        {
            get
            {
                if (_normalNode == null)
                {
                    _normalNode = transform.Find("background");
                }
                return _normalNode;
            }
            set
            {
                _normalNode = value;
            }
        }
        public Transform selectNode;

        public List<ButtonEventType> buttonOperationEvent = new List<ButtonEventType>()
        {
            ButtonEventType.ClickAction
        };

        /// <summary>
        /// True only when both this component and the Button are enabled. The setter writes the
        /// same value to both.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return enabled && button.enabled;
            }
            set
            {
                enabled = button.enabled = value;
            }
        }

        public override void FillContent()
        {
            base.FillContent();
            AddClickAction(PlayClickSound);
        }

        /// <summary>
        /// For example, when gray with a list of two non-empty entries, the second entry plays;
        /// when gray with a one-entry list, soundKey plays.
        /// </summary>
        protected override void PlayClickSound()
        {
            var soundKeySelf = soundKey;

            if (isGray)
            {
                if (soundStateList != null && soundStateList.Count > 1 && !string.IsNullOrEmpty(soundStateList[1]))
                {
                    soundKeySelf = soundStateList[1];
                }
            }
            else
            {
                if (soundStateList != null && soundStateList.Count > 0 && !string.IsNullOrEmpty(soundStateList[0]))
                {
                    soundKeySelf = soundStateList[0];
                }
            }
            PlaySoundByName(soundKeySelf);
        }

        /// <summary>
        /// ctrlBackground decides whether normalNode is hidden while the button is selected. The
        /// button's own Image is toggled only when its color alpha is above zero, so a fully
        /// transparent image is left as it is.
        /// </summary>
        public void SetSelect(bool select, bool ctrlBackground)
        {
            if (selectNode != null)
            {
                selectNode.gameObject.SetActive(select);
            }

            if (ctrlBackground && normalNode != null)
            {
                normalNode.gameObject.SetActive(!select);
            }

            if (buttonImage != null && buttonImage.color.a > 0)
            {
                buttonImage.enabled = !select;
            }
        }
    }
}
