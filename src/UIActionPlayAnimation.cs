/*
 * Drives one DOTween tween on the action's GameObject, chosen by animationType: move, rotate,
 * scale, colour, fade, typed text, counting number, shake or slider value. CreateTween saves the
 * current value of whatever it will animate, optionally applies a custom start value, and builds
 * the raw tween. DoAction then adds delay, loops, ease, id, update mode and completion to that
 * tween and plays or pauses it. Completion flows through onComplete, whose first listener is
 * EndAction. Revert kills the tween and writes the saved values back.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DRABELIA
{
    /// <summary>
    /// 播放补间动画动作
    /// 基于DOTween动画库
    /// 支持各种常见的补间动画类型
    /// </summary>
    public class UIActionPlayAnimation : UIAction
    {
        public UEAnimationType animationType;//动画类型
        public float duration = 1;//持续时间
        public float delay = 0;//延时
        /// <summary>
        /// Ease.INTERNAL_Custom makes DoAction use easeCurve instead of this value.
        /// </summary>
        public Ease easeType = Ease.OutQuad;//默认样式 / 缓动类型
        public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));//自定义缓动曲线
        /// <summary>
        /// Passed straight to DOTween's SetLoops. With -1 the tween loops forever, so OnComplete,
        /// and with it EndAction, is never reached.
        /// </summary>
        public int loops = 1; //循环次数
        public LoopType loopType = LoopType.Restart;//循环类型，注意不要和自动杀死冲突
        public bool isRelative; //相对方向或者相对位置
        /// <summary>
        /// When set, DoAction casts the tween to Tweener and calls From, so the configured end
        /// value becomes the start and the tween runs back to the value that was current when it
        /// was built.
        /// </summary>
        public bool isFrom; //目标点变成起点
        public string id = ""; //标签
        public bool isIndependentUpdate = false;//独立时间

        public override void DoAction(object param, Action call)
        {
            Debug.Log("播放动画UIActionDataPlayAnimation" + animationType.ToString() + "-" + param);
            base.DoAction(param, call);
            // Rebuilds on every call: regenerateIfExists kills any live tween first, so repeated
            // DoAction calls never stack tweens on the same property.
            CreateTween(true, false);
            // Null means animationType is None or the GameObject lacks the component that type
            // needs. Ending at once keeps anything waiting on this action from hanging.
            if (tween == null)
            {
                EndAction();
                return;
            }
            if (isFrom) (tween as Tweener).From(isRelative);
            else tween.SetRelative(isRelative);
            tween.SetDelay(delay)
                .SetLoops(loops, loopType)
                .SetAutoKill(autoKill)
                .OnKill(() => tween = null);
            if (isSpeedBased) tween.SetSpeedBased();
            if (easeType == Ease.INTERNAL_Custom)
            {
                tween.SetEase(easeCurve);
            }
            else
            {
                tween.SetEase(easeType);
            }
            if (!String.IsNullOrEmpty(id))
            {
                tween.SetId(id);
            }
            tween.SetUpdate(isIndependentUpdate);
            // Bound to this UnityEvent instance, so listeners added later through
            // AddCompleteAction still run. The constructor's EndAction listener is what reports
            // the action as finished.
            tween.OnComplete(onComplete.Invoke);
            // With autoPlay off the tween is built but paused, and it neither moves nor completes
            // until something calls Play on tween.
            if (autoPlay)
            {
                tween.Play();
            }
            else
            {
                tween.Pause();
            }
        }

        public Component target; //自身组件OR里面的某个组件
        public bool useTargetAsV3; //引用的物体的坐标？
        public bool customBeginValue; //使用自定义的起始值
        public bool autoKill = true; //杀死
        public bool autoGenerate = true; //创建
        public bool autoPlay = true; //自动播放
        /// <summary>
        /// MoveTo sends LocalMove to endValueV3. Any other value offsets the start position by
        /// xFloat and yFloat.
        /// </summary>
        public MoveType moveType;
        public float xFloat = 0; //X轴偏移
        public float yFloat = 0;

        public float beginValueFloat;
        public float endValueFloat;
        public Vector3 beginValueV3;
        public Vector3 endValueV3;
        public Vector2 endValueV2;
        public Color beginValueColor;
        public Color endValueColor = Color.white;
        public Transform endValueTransform;
        public string endValueString = "";
        public Rect endValueRect = new Rect(0, 0, 0, 0);
        /// <summary>
        /// Its meaning depends on the type: snapping for LocalMove and ShakePosition, the
        /// uniform-scale switch for Scale, and rich text for Text.
        /// </summary>
        public bool optionalBool0;//可选参数0
        /// <summary>
        /// Fade-out flag for the three shake types.
        /// </summary>
        public bool optionalBool1;//可选参数1，某类动画才有
        /// <summary>
        /// Randomness for shakes. optionalInt0 is the vibrato for shakes and the target number for
        /// TextNum.
        /// </summary>
        public float optionalFloat0;
        public int optionalInt0;
        public RotateMode optionalRotationMode;
        public ScrambleMode optionalScrambleMode;
        public ShakeRandomnessMode optionalShakeRandomnessMode;
        /// <summary>
        /// Scramble characters for the Text type.
        /// </summary>
        public string optionalString;
        public bool isSpeedBased; //是否基于速度
        public Tween tween;
        public UnityEvent onComplete = new UnityEvent();

        /// <summary>
        /// CreateTween captures these before any custom start value is applied, and Revert writes
        /// them back. Only the fields for the last type built are filled, and they keep their type
        /// defaults until CreateTween has run.
        /// </summary>
        private Vector3 oriValueV3;
        private Quaternion oriLocalRotate;
        private Color oriValueColor;
        private float oriValueFloat;
        private string oriValueString;
        private int oriValueInt;
        public UIActionPlayAnimation(GameObject go) : base(go)
        {
            // Makes EndAction the starting listener, so finishing the tween finishes the action.
            onComplete.RemoveAllListeners();
            onComplete.AddListener(EndAction);
        }

        public void CreateTween(bool regenerateIfExists = false, bool andPlay = true)
        {
            // An active tween is kept unless regenerateIfExists is set. Kill(false) stops it where
            // it is, without jumping to its end value. A reference that is no longer active is
            // simply dropped.
            if (tween != null)
            {
                if (tween.active)
                {
                    if (regenerateIfExists)
                    {
                        tween.Kill(false);
                    }
                    else return;
                }
                tween = null;
            }
            Image image;
            Text text;
            switch (animationType)
            {
                case UEAnimationType.LocalMove:
                    // Saved before customBeginValue overwrites the position, so Revert returns to
                    // where the object was, not to beginValueV3.
                    oriValueV3 = actionGo.transform.localPosition;
                    if (moveType == MoveType.MoveTo)
                    {
                        if (customBeginValue) actionGo.transform.localPosition = beginValueV3;
                        tween = actionGo.transform.DOLocalMove(endValueV3, duration, optionalBool0);
                    }
                    else
                    {
                        if (customBeginValue) actionGo.transform.localPosition = beginValueV3;
                        // The target is relative to the current or custom start position, and only
                        // x and y change. For example, a start of (10, 5, 0) with xFloat 20 and
                        // yFloat 0 gives a target of (30, 5, 0). A zero offset leaves that axis as
                        // it is.
                        var tmpAddLocalPos = actionGo.transform.localPosition;
                        if (xFloat != 0) tmpAddLocalPos = tmpAddLocalPos.SetX(tmpAddLocalPos.x + xFloat);
                        if (yFloat != 0) tmpAddLocalPos = tmpAddLocalPos.SetY(tmpAddLocalPos.y + yFloat);
                        tween = actionGo.transform.DOLocalMove(tmpAddLocalPos, duration, optionalBool0);
                    }
                    break;
                case UEAnimationType.LocalRotate:
                    oriLocalRotate = actionGo.transform.localRotation;
                    if (customBeginValue)
                    {
                        // beginValueV3 is read as Euler angles here. endValueV3 is also Euler
                        // angles, and optionalRotationMode decides how DOTween turns to it.
                        actionGo.transform.localRotation = Quaternion.Euler(beginValueV3);
                    }
                    tween = actionGo.transform.DOLocalRotate(endValueV3, duration, optionalRotationMode);
                    break;
                case UEAnimationType.Scale:
                    oriValueV3 = actionGo.transform.localScale;
                    // optionalBool0 selects uniform scale from the float fields. For example,
                    // beginValueFloat 0.5 and endValueFloat 2 scale from (0.5, 0.5, 0.5) to (2, 2,
                    // 2). Otherwise the Vector3 fields are used.
                    if (customBeginValue) actionGo.transform.localScale = optionalBool0 ? Vector3.one * beginValueFloat : beginValueV3;
                    tween = actionGo.transform.DOScale(optionalBool0 ? new Vector3(endValueFloat, endValueFloat, endValueFloat) : endValueV3, duration);
                    break;
                case UEAnimationType.Color:
                    // An Image takes priority over a Text. With neither, tween stays null and
                    // DoAction ends the action at once. Revert checks in the same order, so it
                    // restores the same component.
                    if (actionGo.HasComponent(out image))
                    {
                        oriValueColor = image.color;
                        if (customBeginValue) image.color = beginValueColor;
                        tween = image.DOColor(endValueColor, duration);
                    }
                    else if (actionGo.HasComponent(out text))
                    {
                        oriValueColor = text.color;
                        if (customBeginValue) text.color = beginValueColor;
                        tween = text.DOColor(endValueColor, duration);
                    }
                    break;
                case UEAnimationType.Fade:
                    CanvasGroup canvasGroup = null;
                    // Checks CanvasGroup, then Image, then Text, and animates only the first one
                    // found. Only alpha is saved and changed.
                    if (actionGo.HasComponent(out canvasGroup))
                    {
                        oriValueFloat = canvasGroup.alpha;
                        if (customBeginValue) canvasGroup.alpha = beginValueFloat;
                        tween = canvasGroup.DOFade(endValueFloat, duration);
                    }
                    else if (actionGo.HasComponent(out image))
                    {
                        oriValueFloat = image.color.a;
                        if (customBeginValue) image.color = image.color.SetA(beginValueFloat);
                        tween = image.DOFade(endValueFloat, duration);
                    }
                    else if (actionGo.HasComponent(out text))
                    {
                        oriValueFloat = text.color.a;
                        if (customBeginValue) text.color = text.color.SetA(beginValueFloat);
                        tween = text.DOFade(endValueFloat, duration);
                    }
                    break;
                case UEAnimationType.Text:
                    Text textComponent = null;
                    if (actionGo.HasComponent(out textComponent))
                    {
                        oriValueString = textComponent.text;
                        // Types endValueString over the duration. optionalBool0 enables rich text,
                        // and optionalScrambleMode with optionalString controls the scramble
                        // characters. No custom start value applies here.
                        tween = textComponent.DOText(endValueString, duration, optionalBool0, optionalScrambleMode, optionalString);
                    }
                    break;
                case UEAnimationType.TextNum:
                    if (actionGo.HasComponent<Text>())
                    {
                        // The current text must be a plain integer. Int32.Parse throws on empty
                        // text or on text such as "1.5", and the exception leaves DoAction.
                        oriValueInt = Int32.Parse(actionGo.GetComponent<Text>().text);
                        tween = DOTween.To(
                            (a) =>
                            {
                                // Flooring means a tween value of 99.7 shows as 99. The final
                                // number appears only when the tween reaches optionalInt0. The
                                // Text component is looked up again on every update.
                                int tmpInt = Mathf.FloorToInt(a);
                                actionGo.GetComponent<Text>().text = tmpInt.ToString();
                            }, oriValueInt, optionalInt0, duration);
                    }
                    break;
                case UEAnimationType.ShakePosition:
                    // Shakes the RectTransform's anchored position. endValueV3 is the strength,
                    // optionalInt0 the vibrato, optionalFloat0 the randomness, optionalBool0
                    // snapping and optionalBool1 fade-out. No original value is saved for shakes.
                    tween = (actionGo.transform as RectTransform).DOShakeAnchorPos(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool0, optionalBool1, optionalShakeRandomnessMode);
                    break;
                case UEAnimationType.ShakeRotation:
                    // Same parameters as the position shake, without snapping.
                    tween = actionGo.transform.DOShakeRotation(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool1, optionalShakeRandomnessMode);
                    break;
                case UEAnimationType.ShakeScale:
                    tween = actionGo.transform.DOShakeScale(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool1, optionalShakeRandomnessMode);
                    break;
                case UEAnimationType.Slider:
                    Slider slider = null;
                    if (actionGo.HasComponent(out slider))
                    {
                        // Starts from the slider's current value; customBeginValue is not applied
                        // for this type.
                        oriValueFloat = slider.value;
                        tween = slider.DOValue(endValueFloat, duration);
                    }
                    break;
                case UEAnimationType.None:
                default:
                    break;
            }
        }

        /// <summary>
        /// 编辑模式动画预览
        /// </summary>
        /// <remarks>
        /// 在非播放模式下预览动画效果
        /// 支持重新生成动画
        /// </remarks>
        public Tween CreateEditorPreview(bool regenerateIfExists = false)
        {
            // Works only outside play mode; during play it returns null without touching the
            // tween.
            if (Application.isPlaying) return null;
            // Only CreateTween runs, so the preview lacks the delay, loops, ease, From, id and
            // completion that DoAction would add.
            CreateTween(regenerateIfExists, autoPlay);
            return tween;
        }
        /// <summary>
        /// 还原动画前的状态
        /// </summary>
        public override void Revert()
        {
            base.Revert();
            // Kill stops the tween without completing it, and the OnKill callback set in DoAction
            // then nulls tween.
            if (tween != null) tween.Kill();
            switch (animationType)
            {
                case UEAnimationType.LocalMove:
                    actionGo.transform.localPosition = oriValueV3;
                    break;
                case UEAnimationType.LocalRotate:
                    actionGo.transform.localRotation = oriLocalRotate;
                    break;
                case UEAnimationType.Scale:
                    actionGo.transform.localScale = oriValueV3;
                    break;
                case UEAnimationType.Color:
                    if (actionGo.HasComponent<Image>())
                    {
                        actionGo.GetComponent<Image>().color = oriValueColor;
                    }
                    else if (actionGo.HasComponent<Text>())
                    {
                        actionGo.GetComponent<Text>().color = oriValueColor;
                    }
                    break;
                case UEAnimationType.Fade:
                    Color col;
                    CanvasGroup canvasGroup;
                    if (actionGo.HasComponent(out canvasGroup))
                    {
                        canvasGroup.alpha = oriValueFloat;
                    }
                    else if (actionGo.HasComponent<Image>())
                    {
                        col = actionGo.GetComponent<Image>().color;
                        // Keeps the current RGB and restores only alpha, matching what the fade
                        // changed.
                        actionGo.GetComponent<Image>().color = new Color(col.r, col.g, col.b, oriValueFloat);
                    }
                    else if (actionGo.HasComponent<Text>())
                    {
                        col = actionGo.GetComponent<Text>().color;
                        actionGo.GetComponent<Text>().color = new Color(col.r, col.g, col.b, oriValueFloat);
                    }
                    break;
                case UEAnimationType.Text:
                    Text text;
                    if (actionGo.HasComponent(out text))
                    {
                        text.text = oriValueString;
                    }
                    break;
                case UEAnimationType.TextNum:
                    // Writes back the number parsed in CreateTween as plain integer text.
                    if (actionGo.HasComponent<Text>()) actionGo.GetComponent<Text>().text = oriValueInt.ToString();
                    break;
                case UEAnimationType.Slider:
                    Slider slider;
                    if (actionGo.HasComponent(out slider))
                    {
                        slider.value = oriValueFloat;
                    }
                    break;
                // Shakes store no original value, so nothing is restored for them.
                case UEAnimationType.ShakePosition:
                case UEAnimationType.ShakeRotation:
                case UEAnimationType.ShakeScale:
                default:
                    break;
            }
        }

        public override void SetParam(object param)
        {
            base.SetParam(param);
        }
        //快捷设置参数
        public void SetDelay(float value)
        {
            this.delay = value;
        }
        public void SetDuration(float value)
        {
            this.duration = value;
        }
        /// <summary>
        /// SetPos, SetScale and SetRotation all write endValueV3, and which one applies depends on
        /// animationType. A change takes effect at the next DoAction, since the tween is built
        /// there.
        /// </summary>
        public void SetPos(Vector3 value)
        {
            endValueV3 = value;
        }
        public void SetScale(Vector3 value)
        {
            endValueV3 = value;
        }
        public void SetRotation(Vector3 value)
        {
            endValueV3 = value;
        }
        /// <summary>
        /// Adds to the same event that tween completion invokes, so the action runs alongside
        /// EndAction each time the tween completes.
        /// </summary>
        public void AddCompleteAction(UnityAction action)
        {
            onComplete.AddListener(action);
        }
    }
}
