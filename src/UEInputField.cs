/*
 * Wraps an InputField with pass-through text and content-type properties. It plays a sound on
 * every value change and lets callers add or remove value-changed listeners without duplicates.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRABELIA
{
	[RequireComponent(typeof(InputField))]
	public class UEInputField : UEElement
	{
		public InputField inputField
		{
			get
			{
				if (this._inputField == null)
				{
					this._inputField = base.GetComponent<InputField>();
				}
				return this._inputField;
			}
		}

		public string text
		{
			get
			{
				return this.inputField.text;
			}
			set
			{
				this.inputField.text = value;
			}
		}

		public InputField.ContentType contentType
		{
			get
			{
				return this.inputField.contentType;
			}
			set
			{
				this.inputField.contentType = value;
			}
		}

		public override void FillContent()
		{
			base.FillContent();
			// This anonymous listener cannot be removed later. inputSound takes priority over
			// soundKey, and with both empty PlaySoundByName stays silent.
			this.inputField.onValueChanged.AddListener(delegate (string value)
			{
				string name = this.soundKey;
				if (!string.IsNullOrEmpty(this.inputSound))
				{
					name = this.inputSound;
				}
				this.PlaySoundByName(name);
			});
		}

		public void AddValueChangedAction(UnityAction<string> action)
		{
			if (this.inputField != null)
			{
				// Removing first keeps the same listener from being added twice.
				this.inputField.onValueChanged.RemoveListener(action);
				this.inputField.onValueChanged.AddListener(action);
			}
		}

		public void RemoveValueChangedAction(UnityAction<string> action)
		{
			if (this.inputField != null)
			{
				this.inputField.onValueChanged.RemoveListener(action);
			}
		}

		public string inputSound;

		private InputField _inputField;
	}
}
