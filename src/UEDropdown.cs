/*
 * Adds sound feedback to a uGUI Dropdown. After the base setup, FillContent plays a drop sound
 * when the control is clicked, attaches a scroll sound to the opened list, and plays an
 * item-selected sound whenever the value changes. Each of the three keys falls back to the
 * inherited soundKey when it is left empty. The value property and the add/remove helpers pass
 * straight through to the Dropdown, which is fetched from the same GameObject on first use.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
    [RequireComponent(typeof(Dropdown))]
    public class UEDropdown : UEElement
    {
        /// <summary>
        /// Cached on the first read of dropdown. RequireComponent keeps a Dropdown on this object,
        /// so the lookup normally succeeds.
        /// </summary>
        Dropdown _dropdown;
        public Dropdown dropdown
        {
            get
            {
                if (_dropdown == null)
                {
                    _dropdown = GetComponent<Dropdown>();
                }
                return _dropdown;
            }
        }

        /// <summary>
        /// Writing a different index goes through Dropdown.value, which raises onValueChanged, so
        /// the item-selected sound also plays for changes made from code.
        /// </summary>
        public int value
        {
            get
            {
                return dropdown.value;
            }
            set
            {
                dropdown.value = value;
            }
        }

        public string dropSound;
        public string itemSelectedSound;
        public string scrollviewMoveSound;
        public override void FillContent()
        {
            base.FillContent();

            AddClickAction((GameObject obj) =>
            {
                var soundKeySelf = soundKey;
                if (!string.IsNullOrEmpty(dropSound))
                {
                    soundKeySelf = dropSound;
                }
                PlaySoundByName(soundKeySelf);

                // The list shown on click is a new copy of the template, which carries no listener
                // added at run time, so the scroll sound is hooked to the shown list here.
                if (dropdown.template != null)
                {
                    // Only active children are searched, so the inactive template is skipped and
                    // the opened list's ScrollRect is found if it exists at this point. Each click
                    // adds one more listener to whatever ScrollRect is found.
                    var rect = GetComponentInChildren<ScrollRect>();
                    if (rect != null)
                    {
                        rect.onValueChanged.AddListener((value) =>
                        {
                            var soundKeySelf = soundKey;

                            if (!string.IsNullOrEmpty(scrollviewMoveSound))
                            {
                                soundKeySelf = scrollviewMoveSound;
                            }
                            PlaySoundByName(soundKeySelf);
                        });
                    }
                }
            });

            dropdown.onValueChanged.AddListener((index) =>
          {
              var soundKeySelf = soundKey;

              if (!string.IsNullOrEmpty(itemSelectedSound))
              {
                  soundKeySelf = itemSelectedSound;
              }
              PlaySoundByName(soundKeySelf);
          });
        }

        /// <summary>
        /// Removing first keeps one registration per delegate, so calling this twice with the same
        /// action still leaves it invoked once per change.
        /// </summary>
        public void AddValueChangedAction(UnityEngine.Events.UnityAction<int> action)
        {
            if (dropdown != null)
            {
                dropdown.onValueChanged.RemoveListener(action);
                dropdown.onValueChanged.AddListener(action);
            }
        }

        public void RemoveValueChangedAction(UnityEngine.Events.UnityAction<int> action)
        {
            if (dropdown != null)
            {
                dropdown.onValueChanged.RemoveListener(action);
            }
        }
    }
}
