/*
 * Base of the UETween* components. Once its delay has passed, Update advances the factor by the
 * frame's time past the delay over duration and hands it, shaped by animationCurve, to the
 * subclass's OnUpdate. Once ends at 1 and runs EndEvent, Loop starts again from 0, and PingPong
 * runs back and forth.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRABELIA
{
	public abstract class UETweener : MonoBehaviour
	{
		public enum Style
		{
			Once,
			Loop,
			PingPong,
		}

		public Style style = Style.Once;

		public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

		public float duration = 1f;

		public float delay = 0f;

		/// <summary>
		/// A tweener of the same kind whose settings a subclass copies at Awake.
		/// </summary>
		public UETweener templateNode;

		public List<EventDelegate> onFinished = new List<EventDelegate>();

		[System.NonSerialized]
		public bool mEnded;

		float mFactor;

		float mStartTime;

		static public T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UETweener
		{
			T comp = go.GetComponent<T>();
			if (comp == null) comp = go.AddComponent<T>();
			comp.duration = duration;
			comp.delay = delay;
			comp.mFactor = 0f;
			comp.PlayForward();
			return comp;
		}

		void Update()
		{
			if (Time.time < mStartTime) return;
			mFactor += duration > 0f ? Mathf.Min(Time.deltaTime, Time.time - mStartTime) / duration : 1f;

			if (style == Style.Once)
			{
				if (mFactor >= 1f)
				{
					mFactor = 1f;
					Sample(1f, true);
					enabled = false;
					EndEvent();
					return;
				}
			}
			else if (style == Style.Loop)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
			else
			{
				mFactor -= 2f * Mathf.Floor(mFactor / 2f);
			}
			Sample(mFactor > 1f ? 2f - mFactor : mFactor, false);
		}

		public void Sample(float factor, bool isFinished)
		{
			OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor, isFinished);
		}

		protected abstract void OnUpdate(float factor, bool isFinished);

		/// <summary>
		/// Plays from where the tweener stands, or from the start when it had finished.
		/// </summary>
		public virtual void PlayForward()
		{
			if (mFactor >= 1f && style == Style.Once) mFactor = 0f;
			mStartTime = Time.time + delay;
			mEnded = false;
			enabled = true;
		}

		public void ResetPlay()
		{
			mFactor = 0f;
			Sample(0f, false);
			PlayForward();
		}

		public virtual void EndEvent()
		{
			mEnded = true;
			for (int i = 0; i < onFinished.Count; i++)
			{
				if (onFinished[i] != null) onFinished[i].Execute();
			}
		}

		public virtual void SetStartToCurrentValue() { }

		public virtual void SetEndToCurrentValue() { }
	}
}
