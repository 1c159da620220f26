/*
 * Animates the value of the Slider on the same object between from and to. OnUpdate lerps between
 * the two ends by the tween factor and writes the result through value, which reads and writes the
 * Slider directly. Begin starts a tween from the slider's current value, and Awake can copy
 * settings from a template of the same type.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace DRABELIA {
	/// <summary>
	/// TweenSlider：用于动画渐隐漸顯slider组件
	/// </summary>
	public class UETweenSlider : UETweener
	{
		/// <summary>
		/// 值范围0-1起始值
		/// </summary>
		[Range(0f, 1f)]
		public float from = 1f;

		/// <summary>
		/// 值范围0-1目标值
		/// </summary>
		[Range(0f, 1f)]
		public float to = 1f;

		bool mCached;

		float CurSliderValue = 1f;

		/// <summary>
		/// 缓存
		/// </summary>
		void Cache()
		{
			// This only marks the component as cached, because the value goes straight to the
			// Slider and there is nothing to collect.
			mCached = true;
		}

		/// <summary>
		/// 值
		/// </summary>
		public float value
		{
			get
			{
				if (!mCached) Cache();

				CurSliderValue = GetComponent<Slider>().value;

				return CurSliderValue;
			}
			set
			{
				if (!mCached) Cache();

				CurSliderValue = value;

				GetComponent<Slider>().value = value;
			}
		}

		void Awake()
		{
			// When templateNode is another UETweenSlider, its ends, style, curve and duration
			// replace this component's own settings at Awake.
			if (templateNode != null)
			{
				if (templateNode is UETweenSlider)
				{
					this.from = (templateNode as UETweenSlider).from;
					this.to = (templateNode as UETweenSlider).to;
					this.style = (templateNode as UETweenSlider).style;
					this.animationCurve = (templateNode as UETweenSlider).animationCurve;
					this.duration = (templateNode as UETweenSlider).duration;
				}
			}
		}

		/// <summary>
		/// 更新动画
		/// </summary>
		/// <param name="factor"></param>
		/// <param name="isFinished"></param>
		protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

		/// <summary>
		/// 用后面的参数开始动画
		/// </summary>
		/// <param name="go">目标物体</param>
		/// <param name="duration">时间</param>
		/// <param name="value">目标值</param>
		/// <param name="delay">延时</param>
		/// <returns></returns>
		static public UETweenSlider Begin(GameObject go, float duration, float value, float delay = 0f)
		{
			// from is read from the slider when Begin is called.
			UETweenSlider comp = UETweener.Begin<UETweenSlider>(go, duration, delay);
			comp.from = comp.value;
			comp.to = value;

			// A zero or negative duration jumps to the end value and disables the component.
			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}

		public override void EndEvent()
		{
			base.EndEvent();
			mCached = false;
		}

		public override void PlayForward()
		{
			Cache();
			base.PlayForward();
		}

		/// <summary>
		/// Set 'From' to the current value.
		/// </summary>
		public override void SetStartToCurrentValue() { from = value; }

		/// <summary>
		/// Set 'To' to the current value.
		/// </summary>

		public override void SetEndToCurrentValue() { to = value; }
	}
}
