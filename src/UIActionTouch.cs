/*
 * An action that sets isTouch on the target's UEElement and restores the earlier value on Revert.
 */
using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// 触摸开关的action
    /// </summary>
    public class UIActionTouch : UIAction
    {
        public bool isTouch;
        bool oriIsTouch;

        public UIActionTouch(GameObject go, bool touch) : base(go)
        {
            isTouch = touch;
        }

        public override void DoAction(object param, System.Action call)
        {
            base.DoAction(param, call);
            // Without a UEElement, the action changes nothing but still calls EndAction, and
            // Revert makes the same check and also leaves the object untouched.
            if (actionGo.GetComponent<UEElement>() != null)
            {
                oriIsTouch = actionGo.GetComponent<UEElement>().isTouch;
                actionGo.GetComponent<UEElement>().isTouch = isTouch;
            }
            
            EndAction();
        }

        public override void Revert()
        {
            base.Revert();
            if (actionGo.GetComponent<UEElement>() != null)
            {
                actionGo.GetComponent<UEElement>().isTouch = oriIsTouch;
            }
        }
    }
}
