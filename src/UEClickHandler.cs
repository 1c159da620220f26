/*
 * Turns EventSystem pointer callbacks on this GameObject into UnityEvents and adds an optional
 * long-press detector on top. OnPointerDown and OnPointerUp feed downEvent and upEvent.
 * AddLongPressAction hooks private handlers onto those two events, and Update polls each frame to
 * see whether the press has lasted holdTime seconds. A long press sets longPressTrigger, which
 * makes the next OnPointerClick swallow the click instead of raising clickEvent and onClick.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DRABELIA
{
    public class UEClickHandler : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public TriggerEvent clickEvent = new TriggerEvent();
        public TriggerEvent downEvent = new TriggerEvent();
        public TriggerEvent upEvent = new TriggerEvent();
        public UnityEvent onLongPress = new UnityEvent();
        /// <summary>
        /// Seconds a press must last before onLongPress fires; a press that starts at Time.time 3.0
        /// triggers on the first frame at or after 4.0.
        /// </summary>
        float holdTime = 1.0f;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unity sends the click after pointer-up, so a press that already counted as a long
            // press is consumed here once and the flag is cleared for the next press.
            if (longPressTrigger)
            {
                longPressTrigger = false;
                return;
            }

            if (clickEvent != null)
                clickEvent.Invoke(eventData);

            if (onClick != null)
                onClick.Invoke();
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            downEvent.Invoke(eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            upEvent.Invoke(eventData);
        }
        
        bool isRegisterLongPress;
        bool isStartPress;
        float intervalTime;
        bool isOncePressAction;
        float curPointDownTime;
        bool longPressTrigger;
        private void Update() {
            CheckIsLongPress();
        }

        private void CheckIsLongPress() {
            if (!isRegisterLongPress)
                return;
            
            if (isStartPress && !longPressTrigger && Time.time >= curPointDownTime + holdTime) {
                longPressTrigger = true;
                
                if (isOncePressAction) {
                    onLongPress.Invoke();
                    // Clearing isStartPress keeps once-mode from firing again during the same
                    // hold.
                    RevertPressState();
                }
                else {
                    // A zero delay runs the action in this same frame, then every intervalTime
                    // seconds until LongPressPointerUp or RemoveLongPressAction cancels it.
                    InvokeRepeating("CallLongPressAction", 0, intervalTime);
                }
            }
        }

        public void AddLongPressAction(UnityAction action, float intervalTime = 0.5f, bool isOnce = false) {
            isRegisterLongPress = true;
            onLongPress.AddListener(action);
            this.intervalTime = intervalTime;
            this.isOncePressAction = isOnce;

            // Long-press timing rides on downEvent and upEvent, so it only sees presses that
            // arrive through OnPointerDown and OnPointerUp on this component.
            downEvent.AddListener(LongPressPointerDown);
            upEvent.AddListener(LongPressPointerUp);
        }

        public void RemoveLongPressAction(UnityAction action) {
            isRegisterLongPress = false;
            onLongPress.RemoveListener(action);
            this.intervalTime = 0;
            this.isOncePressAction = false;
            
            downEvent.RemoveListener(LongPressPointerDown);
            upEvent.RemoveListener(LongPressPointerUp);
            CancelInvoke("CallLongPressAction");
        }

        private void LongPressPointerDown(BaseEventData eventData) {
            if (!isRegisterLongPress)
                return;
            
            this.longPressTrigger = false;
            curPointDownTime = Time.time;
            isStartPress = true;
        }

        private void LongPressPointerUp(BaseEventData eventData) {
            RevertPressState();
            
            // longPressTrigger is left set so the following OnPointerClick can swallow the click;
            // repetition was started only if the trigger fired in repeating mode.
            if (longPressTrigger && !isOncePressAction)
                CancelInvoke("CallLongPressAction");
        }

        private void RevertPressState() {
            curPointDownTime = 0;
            isStartPress = false;
        }

        private void CallLongPressAction() {
            onLongPress.Invoke();
        }

        /// <summary>
        /// A concrete, non-generic event type so the three pointer events can be declared as
        /// serialized fields taking the event data.
        /// </summary>
        public class TriggerEvent : UnityEvent<BaseEventData> { }
    }
}
