/*
 * Fades an object and all its descendants by writing the alpha of their CanvasRenderers while
 * keeping each one's red, green and blue. Cache collects the renderers, including inactive ones,
 * and notes whether the object has its own. value reads alpha from the object's own renderer and
 * writes it to every collected one. OnUpdate lerps between from and to, Begin tweens from the
 * current alpha, PlayForward refreshes the cache and EndEvent clears it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRABELIA
{
	/// <summary>
	/// TweenAlpha：用于动画渐隐渐顯：使用cavansRendder作为alpha控制方法
	/// </summary>
	public class UETweenAlpha : UETweener
	{
		/// <summary>
		/// 初始值
		/// </summary>
		[Range(0f, 1f)]
		public float from = 1f;

		/// <summary>
		/// 目标值
		/// </summary>
		[Range(0f, 1f)]
		public float to = 1f;

		bool mCached;

		CanvasRenderer[] renderArr;

		float curAlpha = 1f;

		bool hasCanvasRenderer;
		/// <summary>
		/// 缓存
		/// </summary>
		void Cache()
		{
			mCached = true;

			// Passing true includes inactive children, so hidden elements are faded too.
			renderArr = GetComponentsInChildren<CanvasRenderer>(true);

			if (GetComponent<CanvasRenderer>() == null)
			{
				hasCanvasRenderer = false;
				return;
			}

			hasCanvasRenderer = true;
		}

		/// <summary>
		/// 值
		/// </summary>
		public float value
		{
			get
			{
				if (!mCached) Cache();
				if (hasCanvasRenderer)
				{
					// Without its own CanvasRenderer, the getter returns the last value written,
					// which starts at 1.
					curAlpha = GetComponent<CanvasRenderer>().GetColor().a;
				}
				return curAlpha;
			}
			set
			{
				if (!mCached) Cache();

				curAlpha = value;

				if (hasCanvasRenderer)
				{
					GetComponent<CanvasRenderer>().SetColor(new Color(GetComponent<CanvasRenderer>().GetColor().r, GetComponent<CanvasRenderer>().GetColor().g, GetComponent<CanvasRenderer>().GetColor().b, curAlpha));
				}



				// renderArr comes from the last Cache call. Elements added after it are missed
				// until PlayForward, or until the next read or write after EndEvent.
				foreach (CanvasRenderer r in renderArr)
				{
					r.SetColor(new Color(r.GetColor().r, r.GetColor().g, r.GetColor().b, curAlpha));
				}
			}
		}

		void Awake()
		{
			if (templateNode != null)
			{
				// A UETweenAlpha template overrides the ends, style, curve and duration at Awake.
				if (templateNode is UETweenAlpha)
				{
					this.from = (templateNode as UETweenAlpha).from;
					this.to = (templateNode as UETweenAlpha).to;
					this.style = (templateNode as UETweenAlpha).style;
					this.animationCurve = (templateNode as UETweenAlpha).animationCurve;
					this.duration = (templateNode as UETweenAlpha).duration;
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
		/// <param name="alpha">透明度</param>
		/// <param name="delay">延时</param>
		/// <returns></returns>
		static public UETweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
		{
			UETweenAlpha comp = UETweener.Begin<UETweenAlpha>(go, duration, delay);
			// from is read from the object's own renderer, or from the last written value when the
			// object has none.
			comp.from = comp.value;
			comp.to = alpha;

			// A zero or negative duration jumps to the end alpha and disables the component.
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
			// Clearing the flag makes the next read or write collect the renderers again.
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
