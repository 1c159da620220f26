/*
 * Shrinks a target when a UEElement reports a pointer press and restores it on release, using
 * DOTween scale tweens. When the target has a Button, it also widens the raycast padding of the
 * button graphic while pressed, so the clickable area stays about as large as before the shrink.
 * Start caches the rest scale and registers both handlers, and OnDisable stops the running tweens
 * and resets scale and padding.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace DRABELIA
{
	[AddComponentMenu("UE/UE Scale")]
	public class UEScale : MonoBehaviour
	{
		/// <summary>
		/// 动画node
		/// </summary>
		public Transform tweenTarget;
		/// <summary>
		/// 悬停缩放
		/// </summary>
		public Vector3 hover = Vector3.one;
		/// <summary>
		/// 按压缩放
		/// </summary>
		public Vector3 pressed = new Vector3(0.9f, 0.9f, 0.9f);
		/// <summary>
		/// 時間
		/// </summary>
		public float duration = 0.05f;

		UEElement UICom;

		Button btn;

		private Vector3 mScale;

		private bool mStarted;

		Vector4 initPadding = Vector4.zero;

		Vector4 newPadding = Vector4.zero;

		bool bSet = false;

		bool bTouch = false;

		int touchIndex = -1;

		private void Start()
		{
			if (!mStarted)
			{
				mStarted = true;
				if (tweenTarget == null) tweenTarget = transform;

				// mScale is the rest scale that both tweens are measured from.
				mScale = tweenTarget.localScale;
				if (UICom == null) UICom = this.GetComponent<UEElement>();
				if (tweenTarget != null && tweenTarget.GetComponent<Button>() != null) btn = tweenTarget.GetComponent<Button>();
				if (UICom != null)
				{
					//注册pointer事件
					UICom.AddPointerDownAction(this.OnPointerDown);
					UICom.AddPointerUpAction(this.OnPointerUp);
				}
			}
		}

		//压下事件
		private void OnPointerDown(BaseEventData data)
		{
			if (!this.enabled) return;
			bTouch = true;
			if (UICom != null && UICom.enabled)
			{
				if (btn != null)
				{
					// The original padding is captured only once, so a later press does not use
					// the already widened padding as its base.
					if (!bSet)
					{
						initPadding = btn.targetGraphic.raycastPadding;
						bSet = true;
					}

					Vector2 sizeVector = btn.targetGraphic.GetComponent<RectTransform>().GetUISize();
					// Padding order is left, bottom, right, top, so x and z use the x factor. For
					// example, pressed.x 0.9 and a sizeVector.x of 100 give xFactor 0.111 and
					// about -5.6 on each side. Negative padding enlarges the hit area, so the
					// shrunken graphic still reacts over roughly its original width.
					float xFactor = (1 - pressed.x) / pressed.x;
					float yFactor = (1 - pressed.y) / pressed.y;
					Vector4 resizeValue = new Vector4(-1 * sizeVector.x / 2 * xFactor, -1 * sizeVector.y / 2 * yFactor, -1 * sizeVector.x / 2 * xFactor, -1 * sizeVector.y / 2 * yFactor);
					newPadding = resizeValue + (new Vector4(initPadding.x * (1 + xFactor), initPadding.y * (1 + yFactor), initPadding.z * (1 + xFactor), initPadding.w * (1 + yFactor)));
				}
				if (!mStarted) Start();
				// The widened padding is written while the shrink tween runs, and restoring it
				// waits for the grow tween to complete.
				tweenTarget.DOScale(Vector3.Scale(mScale, pressed), duration).onUpdate = () =>
					{
						if (this.btn != null)
						{
							btn.targetGraphic.raycastPadding = newPadding;
						}
					};
				return;
			}
		}
		//抬起事件
		private void OnPointerUp(BaseEventData data)
		{
			RestoreScale();
		}

		//还原缩放
		private void RestoreScale()
		{
			if (!this.enabled) return;
			bTouch = false;
			if (UICom != null && UICom.enabled)
			{
				if (!mStarted) Start();
				tweenTarget.DOScale(mScale, duration).onComplete = () =>
					{
						if (this.btn != null)
						{
							btn.targetGraphic.raycastPadding = initPadding;
						}
					};
				return;
			}
		}

		void Update()
		{

		}

		private void OnDisable()
		{
			if (UICom != null)
			{
				if (!mStarted) Start();
				this.tweenTarget.DOKill();
				this.tweenTarget.localScale = mScale;
				if (this.btn != null)
				{
					btn.targetGraphic.raycastPadding = initPadding;
				}
			}
		}
	}
}
