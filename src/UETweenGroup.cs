/*
 * Plays a set of UETweeners together and calls one callback after all of them have ended,
 * including tweeners chained through their finish events. PlayAll restarts each tweener and
 * registers it and its chain in lstCheckTweeners. Update drops ended entries each frame and fires
 * the callback once the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRABELIA
{
	/// <summary>
	/// UETween组件，用于联合播放Tween动画，执行时可加入回调
	/// </summary>
	public class UETweenGroup : MonoBehaviour
	{
		/// <summary>
		/// 子动画列表
		/// </summary>
		public UETweener[] tweeners;

		private bool bPlayed;
		private Action mCallback;
		/// <summary>
		/// 一起播放所有组件
		/// </summary>
		public void PlayAll(Action callback = null)
		{
			foreach (UETweener tw in tweeners)
			{
				if (tw != null)
				{
					tw.ResetPlay();
					tw.mEnded = false;
					lstCheckTweeners.Add(tw);
					// This follows onFinished entries whose target is a UETweener, recursively, so
					// tweeners started one after another also count toward completion; a tweener
					// already counted is not followed again, so a chain that loops back ends.
					CheckTweenFinish(tw);
					bPlayed = true;
				}
			}

			this.mCallback = callback;
		}
		/// <summary>
		/// 检查
		/// </summary>
		/// <param name="tw"></param>
		public void CheckTweenFinish(UETweener tw)
		{
			for (int i = 0; i < tw.onFinished.Count; i++)
			{
				if (tw.onFinished[i] != null)
				{
					if (tw.onFinished[i].target is UETweener)
					{
						UETweener _tw = tw.onFinished[i].target as UETweener;
						if (_tw != null && !lstCheckTweeners.Contains(_tw))
						{
							_tw.mEnded = false;
							lstCheckTweeners.Add(_tw);
							CheckTweenFinish(_tw);
						}
					}
				}
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		void Update()
		{
			for (int i = 0; i < lstCheckTweeners.Count; )
			{
				if (lstCheckTweeners[i].mEnded)
					lstCheckTweeners.RemoveAt(i);
				else
					i++;
			}
			// bPlayed makes the callback fire once per PlayAll. It stays false when no non-null
			// tweener was played.
			if (bPlayed && lstCheckTweeners.Count == 0)
			{
				bPlayed = false;
				if (mCallback != null) mCallback();
			}
		}

		public List<UETweener> lstCheckTweeners = new List<UETweener>();

		/// <summary>
		/// Searches the tweeners
		/// </summary>
		public void SearchTweeners()
		{
			tweeners = this.gameObject.GetComponentsInChildren<UETweener>();
		}
	}
}
