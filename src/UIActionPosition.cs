using System;
using UnityEngine;

#if UE_DoTween
using DG.Tweening;
#endif

namespace DRABELIA
{
    public class UIActionPosition : UIAction
    {


        public Vector3 pos;
        public bool byAnim;
        public float animTime = 1;
        public Vector3 oriPos = Vector3.zero;

        public UIActionPosition(GameObject go,Vector3 vec,bool anim,float time):base(go)
        {
            this.pos = vec;
            this.byAnim = anim;
            this.animTime = time;
        }

#if UE_DoTween
        public override void DoAction(object param, Action call)
        {

            base.DoAction(param, call);
            oriPos = actionGo.GetComponent<RectTransform>().localPosition;
            if (byAnim)
            {
                actionGo.GetComponent<RectTransform>().DOLocalMove(pos, animTime).OnComplete(EndAction);
            }
            else
            {
                actionGo.GetComponent<RectTransform>().localPosition = pos;
                EndAction();
            }

        }
#else
        public override void DoAction(object param, Action call)
        {
            Debug.LogError("需导入DoTween动画插件");
        }
#endif

        public override void SetParam(object param)
        {
            base.SetParam(param);
            pos = (Vector3)param;
        }

        public override void Revert()
        {
            base.Revert();
            actionGo.GetComponent<RectTransform>().localPosition = oriPos;
        }


    }
}
