/*
 * Runs one tab's group of UI actions, optionally after a delay, counts how many have finished, and
 * then invokes the callback that was passed to Open. Open does one of three things: with ignore
 * set it goes straight to Close, with a positive delay it schedules CallAllAction on
 * UETimerManager under a fresh Guid key, and otherwise it calls CallAllAction at once. Each action
 * gets CheckActionDone as its completion callback. EndImmediately cancels any pending delay, runs
 * every action without callbacks and closes once. Revert undoes the actions in reverse order, but
 * only if they ran since the last Revert.
 */
using System.Collections.Generic;
using System;

namespace DRABELIA
{
	/// <summary>
	/// Controller的每个Tab（每一种可选的状态）.
	/// </summary>
	public class ControllerTab
    {
        public string name;//状态名
		public float delayTime;//延迟播放时间
		public bool ignore;//忽略播放
		public List<UIAction> openActions = new List<UIAction>();//Tab对应的所有ACtion

		private Action doneCall;//播放完成的回调
		/// <summary>
		/// Close and Reset set this back to zero. For example, with 3 actions the third
		/// CheckActionDone makes 3 &gt;= 3, and the tab closes.
		/// </summary>
		private int doneCount;//已经完成的Action的计数，当完成的Action数==openActions.Count，则说明该Tab播放完毕，进行doneCall、关闭Tab操作

		/// <summary>
		/// Holds the timer key while a delayed start is pending and is empty otherwise, so
		/// EndImmediately and Revert only cancel a timer that exists.
		/// </summary>
		private string delayKey;
		private bool ran;//自上次Revert后Action是否执行过
		
		public ControllerTab(string name, float delayTime)
		{
			this.name = name;
			this.delayTime = delayTime;
		}
		
		public void AddAction(UIAction action)
		{
			if (action == null)
			{
				return;
			}

			openActions.Add(action);
		}

		/// <summary>
		/// 通过index获取播放的action对象
		/// </summary>
		/// <param name="index">下标.</param>
		public UIAction GetUIAction(int index)
		{
            return index >= 0 && index < openActions.Count ?
                openActions[index] : null;
		}

		public void Open(Action call)
		{
			doneCall = call;

			if (ignore)
			{
				//忽略播放直接执行下一个Tab
				Close();
				return;
			}
			
			if (delayTime > 0)
			{
				delayKey = System.Guid.NewGuid().ToString();
				UETimerManager.Instance.DelayInvoke(delayKey, delayTime, CallAllAction);
			}
			else
			{
				CallAllAction();
			}
		}

		private void CallAllAction()
		{
			delayKey = string.Empty;
			ran = true;
			if (openActions != null && openActions.Count > 0)
			{
				for (int i = 0; i < openActions.Count; i++)
				{
					openActions[i].DoAction(CheckActionDone);
				}
			}
			else
			{
				// With no actions, a single CheckActionDone makes 1 >= 0, so the tab closes at
				// once instead of waiting forever.
				CheckActionDone();
			}
		}
		
		private void CallAllAction(bool doneImmediately)
		{
			delayKey = string.Empty;
			ran = true;
			if (openActions != null && openActions.Count > 0)
			{
				//立即结束时Action不再回调CheckActionDone，执行完后直接关闭一次
				for (int i = 0; i < openActions.Count; i++)
				{
					openActions[i].DoAction(doneImmediately ? null : new Action(CheckActionDone));
				}
				if (doneImmediately)
				{
					Close();
				}
			}
			else
			{
				CheckActionDone();
			}

		}
		
		public void CheckActionDone()
		{
			this.doneCount++;
			if (this.doneCount >= openActions.Count)
			{
				Close();
			}
		}

		public void EndImmediately()
		{
			if (!string.IsNullOrEmpty(delayKey))
			{
				UETimerManager.Instance.CancelDelayInvoke(delayKey);
			}
			
			CallAllAction(true);
		}

		public void Close()
		{
			doneCount = 0;
			if (doneCall != null)
			{
				doneCall();
			}
		}
		
		public void Reset()
		{
			this.doneCount = 0;

			for (int i = 0; i < openActions.Count; i++)
			{
				openActions[i].Reset();
			}
		}
		
		public void Revert()
		{
			if (!string.IsNullOrEmpty(delayKey))
			{
				UETimerManager.Instance.CancelDelayInvoke(delayKey);
				delayKey = string.Empty;
			}

			if (!ran)
			{
				return;
			}

			ran = false;
			//从后往前撤销
			for (int i = openActions.Count - 1; i >= 0; i--)
			{
				openActions[i].Revert();
			}
        }
		
	}
}
