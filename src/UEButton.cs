/*
 * Wraps a required Button and finds its parts by fixed child paths, caching each on first lookup:
 * the "background" child and its Image, "background/txt_title" as the title, and its own Image as
 * the button image. FillContent registers PlayClickSound as a click action, and that method picks
 * a sound key from soundStateList by the gray state. SetSelect swaps the select and normal nodes
 * and hides the button's own image while it is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRABELIA
{
	[RequireComponent(typeof(Button))]
	public class UEButton : UEElement
	{
		public Button button
		{
			get
			{
				if (this._button == null)
				{
					this._button = base.GetComponent<Button>();
				}
				return this._button;
			}
		}

		public Text title
		{
			get
			{
				if (this._title == null)
				{
					this._title = base.transform.FindComponent<Text>("background/txt_title");
				}
				return this._title;
			}
			set
			{
				this._title = value;
			}
		}

		public Image buttonImage
		{
			get
			{
				if (this._buttonImage == null)
				{
					this._buttonImage = base.GetComponent<Image>();
				}
				return this._buttonImage;
			}
			set
			{
				this._buttonImage = value;
			}
		}

		public Image background
		{
			get
			{
				if (this._background == null)
				{
					// Null when there is no background child.
					this._background = ((this.normalNode != null) ? this.normalNode.GetComponent<Image>() : null);
				}
				return this._background;
			}
		}

		public Transform normalNode
		{
			get
			{
				if (this._normalNode == null)
				{
					this._normalNode = base.transform.Find("background");
				}
				return this._normalNode;
			}
			set
			{
				this._normalNode = value;
			}
		}

		/// <summary>
		/// True only if both this component and the Button are enabled; setting it writes the same
		/// value to both.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return base.enabled && this.button.enabled;
			}
			set
			{
				this.button.enabled = base.enabled = value;
			}
		}

		public override void FillContent()
		{
			base.FillContent();
			this.AddClickAction(this.PlayClickSound);
		}

		/// <summary>
		/// Index 0 overrides soundKey when the button is not gray, and index 1 when it is gray. A
		/// missing or empty entry falls back to soundKey, so the list ["tap"] plays soundKey while
		/// gray.
		/// </summary>
		protected override void PlayClickSound()
		{
			string soundKeySelf = this.soundKey;
			if (this.isGray)
			{
				if (this.soundStateList != null && this.soundStateList.Count > 1 && !string.IsNullOrEmpty(this.soundStateList[1]))
				{
					soundKeySelf = this.soundStateList[1];
				}
			}
			else
			{
				if (this.soundStateList != null && this.soundStateList.Count > 0 && !string.IsNullOrEmpty(this.soundStateList[0]))
				{
					soundKeySelf = this.soundStateList[0];
				}
			}
			this.PlaySoundByName(soundKeySelf);
		}

		/// <summary>
		/// ctrlBackground decides whether the normal node is hidden while selected. The button's
		/// own image is toggled only when it is not fully transparent, so a zero-alpha image stays
		/// enabled in both states.
		/// </summary>
		public void SetSelect(bool select, bool ctrlBackground)
		{
			if (this.selectNode != null)
			{
				this.selectNode.gameObject.SetActive(select);
			}
			if (ctrlBackground && this.normalNode != null)
			{
				this.normalNode.gameObject.SetActive(!select);
			}
			if (this.buttonImage != null && this.buttonImage.color.a > 0f)
			{
				this.buttonImage.enabled = !select;
			}
		}

		/// <summary>
		/// Defaults to a single ClickAction entry.
		/// </summary>
		public List<ButtonEventType> buttonOperationEvent = new List<ButtonEventType>
		{
			ButtonEventType.ClickAction
		};

		[SerializeField]
		private Text _title;

		private Button _button;

		private Image _buttonImage;

		private Image _background;

		[SerializeField]
		private Transform _normalNode;

		public List<string> soundStateList;

		public Transform selectNode;
	}
}
