/*
 * Base for UI actions: SetParam stores a parameter, DoAction stores the completion callback, and
 * EndAction invokes it, so subclasses must call base.DoAction before EndAction for the callback to
 * run.
 */
using System;
using UnityEngine;

namespace DRABELIA
{
	public class UIAction
	{
		public object openParam;

		public UIActionType actionType;
		
		protected GameObject actionGo;

		protected Action doneCallBack;

		public UIAction()
		{
			
		}

		public UIAction(GameObject go)
		{
			this.actionGo = go;
		}

		public virtual void SetParam(object param)
		{ 
			this.openParam = param; 
		}

		public virtual void DoAction(object param, Action call)
		{
			doneCallBack = call;
		}

		public virtual void EndAction()
		{
			if (doneCallBack != null) {doneCallBack.Invoke();}
		}

		/// <summary>
		/// Replays the parameter saved by SetParam.
		/// </summary>
		public void DoAction(Action call)
		{
			DoAction(openParam, call);
		}

		//Reset和Revert方法由子类实现
		public virtual void Reset() {}

		//撤销动作
		public virtual void Revert() { }


	}
}
