/*
 * Adds a lazily cached Image reference to UEElement, and registers PlayClickSound as a click
 * callback in FillContent when soundKey is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
	[RequireComponent(typeof(Image))]
	public class UEImage : UEElement
	{
		public Image image
		{
			get
			{
				if (this._image == null)
				{
					this._image = base.GetComponent<Image>();
				}
				return this._image;
			}
		}

		public override void FillContent()
		{
			base.FillContent();
			if (!string.IsNullOrEmpty(this.soundKey))
			{
				this.AddClickAction(this.PlayClickSound);
			}
		}

		public string spriteInfo;

		private Image _image;
	}
}
