/*
 * Animates the padding of the LayoutGroup on the same object between two RectOffset values. The
 * base tweener drives OnUpdate with a factor, and each step writes a new padding built from the
 * blended edges. Begin starts a tween from the current padding to a given one.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

namespace DRABELIA
{
	/// <summary>
	/// Tween動畫：用於游戏里下拉菜單伸縮動畫
	/// </summary>
	[RequireComponent(typeof(LayoutGroup))]
	public class UETweenLayoutGroup : UETweener
	{
		/// <summary>
		/// 起始padding
		/// </summary>
		public RectOffset from;

		/// <summary>
		/// 目標padding
		/// </summary>
		public RectOffset to;

		LayoutGroup mLayoutGroup;

		/// <summary>
		/// 缓存的布局组件
		/// </summary>
		public LayoutGroup cachedLayoutGroup
		{
			get
			{
				// The LayoutGroup is fetched lazily in case value is used before Awake has run.
				if (mLayoutGroup == null) mLayoutGroup = GetComponent<LayoutGroup>();
				return mLayoutGroup;
			}
		}

		/// <summary>
		/// 设置位置（过时）
		/// </summary>
		[Obsolete("Use 'value' instead")]
		public RectOffset position
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// 设置padding
		/// </summary>
		public RectOffset value
		{
			get
			{
				return cachedLayoutGroup.padding;
			}
			set
			{
				cachedLayoutGroup.padding = value;
			}
		}

		void Awake()
		{
			mLayoutGroup = GetComponent<LayoutGroup>();
		}

		/// <summary>
		/// 更新动画
		/// </summary>
		/// <param name="factor"></param>
		/// <param name="isFinished"></param>
		protected override void OnUpdate(float factor, bool isFinished)
		{
			// Nothing is written until both ends are set.
			if (this.from != null && this.to != null)
			{
				// Each edge is blended linearly and truncated toward zero. For example, from.left
				// 0 and to.left 10 at factor 0.55 give 5.5, which is written as 5.
				int newLeft = (int)(this.from.left * (1f - factor) + this.to.left * factor);
				int newRight = (int)(this.from.right * (1f - factor) + this.to.right * factor);
				int newTop = (int)(this.from.top * (1f - factor) + this.to.top * factor);
				int newBottom = (int)(this.from.bottom * (1f - factor) + this.to.bottom * factor);
				// A fresh RectOffset is assigned through the property on every step instead of
				// editing the current padding's fields.
				value = new RectOffset(newLeft, newRight, newTop, newBottom);
			}
		}

		/// <summary>
		/// 用后面的值开始动画
		/// </summary>
		/// <param name="go">目标物体</param>
		/// <param name="duration">时间</param>
		/// <param name="padding">目標padding</param>
		/// <returns></returns>
		static public UETweenLayoutGroup Begin(GameObject go, float duration, RectOffset padding)
		{
			UETweenLayoutGroup comp = UETweener.Begin<UETweenLayoutGroup>(go, duration);
			// from captures the padding at the moment of the call, so the tween starts from the
			// layout's present state.
			comp.from = comp.value;
			comp.to = padding;

			// A zero or negative duration jumps straight to the end value and disables the
			// component so it stops updating.
			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}

		/// <summary>
		/// Set 'From' to the current value.
		/// </summary>
		[ContextMenu("Set 'From' to current value")]
		public override void SetStartToCurrentValue() { from = value; }

		/// <summary>
		/// Set 'To' to the current value.
		/// </summary>
		[ContextMenu("Set 'To' to current value")]
		public override void SetEndToCurrentValue() { to = value; }

		/// <summary>
		/// Assume the 'from' value.
		/// </summary>

		[ContextMenu("Assume value of 'From'")]
		void SetCurrentValueToStart() { value = from; }

		/// <summary>
		/// Assume the 'to' value.
		/// </summary>

		[ContextMenu("Assume value of 'To'")]
		void SetCurrentValueToEnd() { value = to; }
	}
}
