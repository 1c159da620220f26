/*
 * Maps a UIActionData record to a concrete UIAction according to actionType, copying only the
 * fields that type uses. Display, Position, SetGray, PlayEffect, PlayAnimation and Touch are only
 * built when data.go is set, while PlayAudio and Event need no target. PlayFrame, PlayTransition
 * and PlayVideo have no case here. Like a missing target, they produce null, which
 * ControllerTab.AddAction silently discards.
 */
using UnityEngine;
using DG.Tweening;

namespace DRABELIA
{
    /// <summary>
    /// UIAction生成工厂
    /// </summary>
    public class UIActionFactory
    {
        public static UIAction CreateUIAction(UIActionData data)
        {
            // This stays null for any type without a case and for target-bound types whose go is
            // null.
            UIAction uiAction = null;

            switch (data.actionType)
            {
                case UIActionType.Display:
                    if (data.go != null)
                    {
						uiAction = new UIActionDisplay(data.go, data.isShow);
					}
					break;

				case UIActionType.Position:
					if (data.go != null)
                    {
						uiAction = new UIActionPosition(data.go, data.posValue, data.byAnim, data.animTime);
					}
					break;

				case UIActionType.SetGray:
                    if (data.go != null) {
						uiAction = new UIActionSetGray(data.go, data.isGray);
                    }
					break;

                case UIActionType.PlayAudio:
                    // Only audioId is copied here. The playback delegate arrives later through
                    // UEController.SetPlayAudioFanc, after Init has built all the actions.
                    UIActionPlayAudio action = new UIActionPlayAudio();
                    action.audioId = data.audioId;
                    uiAction = action;
					break;

				case UIActionType.PlayEffect:
					if (data.go != null) {
						uiAction = new UIActionPlayEffect(data.go);
					}
					break;
					
				case UIActionType.PlayAnimation:
					if (data.go != null) {
						UIActionPlayAnimation playAnimation = new UIActionPlayAnimation(data.go);
						// The constructor only binds the target, and every tween setting is copied
						// on afterward by SetAnimationData.
						SetAnimationData(playAnimation, data);
						uiAction = playAnimation;
					}
					break;

				case UIActionType.Touch:
					if (data.go != null) {
						uiAction = new UIActionTouch(data.go, data.isTouch);
					}
					break;
                case UIActionType.Event:
                    uiAction = new UIActionEvent();
                    break;


            }
            return uiAction;
        }

		/// <summary>
		/// Copies each animation setting one to one from data to action. The ease curve is taken
		/// from the AnimCurve member of data.easeCurve, and beginValueFloat is read from
		/// data.beginValudeFloat, as that field is named.
		/// </summary>
		private static void SetAnimationData(UIActionPlayAnimation action, UIActionData data)
		{
			action.animationType = data.animationType;
			action.delay = data.delay;
			action.duration = data.duration;
			action.easeType = data.easeType;
			action.easeCurve = data.easeCurve.AnimCurve;
			
			action.loopType = data.loopType;
			action.loops = data.loops;
			action.id = data.id;
			action.isRelative = data.isRelative;
			action.isFrom = data.isFrom;
			action.isIndependentUpdate = data.isIndependentUpdate;
			action.useTargetAsV3 = data.useTargetAsV3;
			action.customBeginValue = data.customBeginValue;
			action.moveType = data.moveType;
			action.xFloat = data.xFloat;
			action.yFloat = data.yFloat;
			action.beginValueFloat = data.beginValudeFloat;
			action.endValueFloat = data.endValueFloat;
			action.beginValueV3 = data.beginValueV3;
			action.endValueV3 = data.endValueV3;
			action.endValueV2 = data.endValueV2;
			action.beginValueColor = data.beginValueColor;
			action.endValueColor = data.endValueColor;
			action.endValueString = data.endValueString;
			action.endValueRect = data.endValueRect;
			action.endValueTransform = data.endValueTransform;
			action.optionalBool0 = data.optionalBool0;
			action.optionalBool1 = data.optionalBool1;
			action.optionalFloat0 = data.optionalFloat0;
			action.optionalInt0 = data.optionalInt0;
			action.optionalRotationMode = data.optionalRotationMode;
			action.optionalScrambleMode = data.optionalScrambleMode;
			action.optionalShakeRandomnessMode = data.optionalShakeRandomnessMode;
			action.optionalString = data.optionalString;
		}
    }
}
