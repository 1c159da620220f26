/*
 * An action with no target that logs a message, calls EndAction straight after the base DoAction,
 * and leaves Revert to the base class.
 */
using UnityEngine;

namespace DRABELIA
{
	/// <summary>
	/// 事件类型
	/// </summary>
	public class UIActionEvent : UIAction
	{
		public override void DoAction(object param, System.Action call)
		{
            Debug.Log("UIActionDataEvent");
            base.DoAction(param, call);
            EndAction();
        }

		public override void Revert()
		{
			base.Revert();
			
		}
	}
}
