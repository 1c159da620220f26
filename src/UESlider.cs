/*
 * Wraps the sibling Slider, found lazily and cached, exposing its value and managing its change
 * listeners; FillContent adds a listener that plays a sound on every value change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


namespace DRABELIA
{
    [RequireComponent(typeof(Slider))]
    public class UESlider : UEElement
    {
        private Slider _slider;

        public Slider slider
        {
            get
            {
                if (_slider == null)
                {
                    _slider = GetComponent<Slider>();
                }
                return _slider;
            }
        }

        public string sliderMoveSound;

        public float value
        {
            get
            {
                return slider.value;
            }
            set
            {
                slider.value = value;
            }
        }

        public override void FillContent()
        {
            base.FillContent();
            // Each change plays sliderMoveSound when it is set and soundKey otherwise; a new
            // listener is added on every FillContent call.
            slider.onValueChanged.AddListener((value) =>
                {
                    var sndKey = soundKey;
                    if (!string.IsNullOrEmpty(sliderMoveSound))
                    {
                        sndKey = sliderMoveSound;
                    }
                    PlaySoundByName(sndKey);
                });
        }

        public void AddValueChangedAction(UnityAction<float> action)
        {
            if (slider != null)
            {
                // Removing first means the same delegate passed twice is registered only once, so
                // it runs once per change.
                slider.onValueChanged.RemoveListener(action);
                slider.onValueChanged.AddListener(action);
            }
        }

        public void RemoveValueChangedAction(UnityAction<float> action)
        {
            if (slider != null)
            {
                slider.onValueChanged.RemoveListener(action);
            }
        }
    }
}
