/*
 * Caches the RawImage on first access and exposes its texture read-only.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
	[RequireComponent(typeof(RawImage))]
	public class UERawImage : UEElement
	{
		public RawImage rawImage
		{
			get
			{
				if (this._rawImage == null)
				{
					this._rawImage = base.GetComponent<RawImage>();
				}
				return this._rawImage;
			}
		}

		public Texture texture
		{
			get
			{
				return this.rawImage.texture;
			}
		}

		private RawImage _rawImage;
	}
}
