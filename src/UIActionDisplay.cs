/*
 * An action that sets its target's active state to isShow and records the previous state so Revert
 * can put it back.
 */
using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// 显示隐藏的action
    /// </summary>
    public class UIActionDisplay : UIAction
    {
        public bool isShow;
        bool oriIsShow;

        public UIActionDisplay(GameObject go, bool show) : base(go)
        {
            isShow = show;
        }

        public override void DoAction(object param, System.Action call)
        {
            base.DoAction(param, call);
            // This is captured before SetActive on every run, so Revert returns to the state just
            // before the latest run.
            oriIsShow = actionGo.activeSelf;
            actionGo.SetActive(isShow);
            EndAction();
        }

        public override void SetParam(object param)
        {
            base.SetParam(param);
            // param must be a boxed bool, or the cast throws.
            isShow = (bool)param;
        }

        public override void Revert()
        {
            actionGo.SetActive(oriIsShow);
        }
    }
}
