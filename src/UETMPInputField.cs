/*
 * Wraps the TMP_InputField on the same GameObject, forwarding text and contentType to it and
 * playing a sound each time its value changes. The field is fetched lazily and cached. FillContent
 * adds the sound listener after the base setup, and the Add and Remove helpers manage extra
 * value-changed listeners.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace DRABELIA
{
    /// <summary>
    /// Guarantees that the TMP_InputField which inputField fetches exists on this GameObject.
    /// </summary>
    [RequireComponent(typeof(TMP_InputField))]
    public class UETMPInputField : UEElement
    {
        TMP_InputField _inputField;
        /// <summary>
        /// 文本输入时音效key
        /// </summary>
        public string inputSound;
        
        /// <summary>
        /// TextMeshPro input field
        /// </summary>
        public TMP_InputField inputField
        {
            get
            {
                if (_inputField == null)
                {
                    _inputField = GetComponent<TMP_InputField>();
                }

                return _inputField;
            }
        }

        /// <summary>
        /// Text Content.
        /// </summary>
        public string text
        {
            get
            {
                return inputField.text;
            }
            set
            {
                inputField.text = value;
            }
        }

        /// <summary>
        /// Content Type.
        /// </summary>
        public TMP_InputField.ContentType contentType
        {
            get
            {
                return inputField.contentType;
            }
            set
            {
                inputField.contentType = value;
            }
        }
        
        public override void FillContent()
        {
            base.FillContent();
            // Uses inputSound when it is non-empty, otherwise the inherited soundKey.
            inputField.onValueChanged.AddListener((value)=>{
                string soundKey = this.soundKey;
                if (!string.IsNullOrEmpty(this.inputSound)) {
                    soundKey = this.inputSound;
                }
                this.PlaySoundByName(soundKey);
            });
        }

        public void AddValueChangedAction(UnityAction<string> action) {
            if (inputField != null) {
                // Removing before adding keeps a delegate registered only once, even if this is
                // called repeatedly with it.
                inputField.onValueChanged.RemoveListener(action);
                inputField.onValueChanged.AddListener(action);
            }
        }
        
        public void RemoveValueChangedAction(UnityAction<string> action) {
            if (inputField != null) {
                inputField.onValueChanged.RemoveListener(action);
            }
        }
    }
}
