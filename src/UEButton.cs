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
				bool flag = this._button == null;
				if (flag)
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
				bool flag = this._title == null;
				if (flag)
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
				bool flag = this._buttonImage == null;
				if (flag)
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
				bool flag = this._background == null;
				if (flag)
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
				bool flag = this._normalNode == null;
				if (flag)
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
				this.button.enabled = (base.enabled = value);
			}
		}

		public override void FillContent()
		{
			base.FillContent();
			this.AddClickAction(new UnityAction(this.PlayClickSound));
		}

		/// <summary>
		/// Index 0 overrides soundKey when the button is not gray, and index 1 when it is gray. A
		/// missing or empty entry falls back to soundKey, so the list ["tap"] plays soundKey while
		/// gray.
		/// </summary>
		protected override void PlayClickSound()
		{
			string text = this.soundKey;
			bool flag = this.isGray;
			if (flag)
			{
				bool flag2 = this.soundStateList != null && this.soundStateList.Count > 1 && !string.IsNullOrEmpty(this.soundStateList[1]);
				if (flag2)
				{
					text = this.soundStateList[1];
				}
			}
			else
			{
				bool flag3 = this.soundStateList != null && this.soundStateList.Count > 0 && !string.IsNullOrEmpty(this.soundStateList[0]);
				if (flag3)
				{
					text = this.soundStateList[0];
				}
			}
			this.PlaySoundByName(text);
		}

		/// <summary>
		/// ctrlBackground decides whether the normal node is hidden while selected. The button's
		/// own image is toggled only when it is not fully transparent, so a zero-alpha image stays
		/// enabled in both states.
		/// </summary>
		public void SetSelect(bool select, bool ctrlBackground)
		{
			bool flag = this.selectNode != null;
			if (flag)
			{
				this.selectNode.gameObject.SetActive(select);
			}
			bool flag2 = ctrlBackground && this.normalNode != null;
			if (flag2)
			{
				this.normalNode.gameObject.SetActive(!select);
			}
			bool flag3 = this.buttonImage != null && this.buttonImage.color.a > 0f;
			if (flag3)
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
