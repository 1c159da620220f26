/*
 * Audio action that finishes at once: it plays the stored audioId through the function set by
 * SetPlayAudio, else through UEDelegate.OnPlayUISound when that hook is set, logs otherwise, then
 * calls EndAction.
 */
using System;
using UnityEngine;

namespace DRABELIA
{
    public class UIActionPlayAudio : UIAction
    {
        Action<string> playAudio;
        public string audioId;
        public override void DoAction(object param, Action call)
        {
            Debug.Log("UIActionPlayAudio:播放声音");
            base.DoAction(param, call);

            if (playAudio != null)
            {
                playAudio(audioId);
            }
            else if(UEDelegate.OnPlayUISound != null)
            {
                UEDelegate.OnPlayUISound(audioId);
            }
            else
            {
                Debug.Log("UEDelegate.OnPlayUISound未初始化");
            }
            EndAction();
        }

        public override void SetParam(object param)
        {
            base.SetParam(param);
            // The cast throws InvalidCastException for a non-string parameter; the id set here,
            // not DoAction's param, is what gets played.
            audioId = (string)param;
        }

        public void SetPlayAudio(Action<string> action)
        {
            this.playAudio = action;
        }
    }
}
