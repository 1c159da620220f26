/*
 * Tweens a RectTransform's localScale between from and to. The tweener base supplies the factor to
 * OnUpdate, which blends the endpoints linearly. Awake copies settings from a templateNode of the
 * same type, and Begin starts from the current scale, jumping to the target when duration is not
 * positive.
 */
using UnityEngine;

namespace DRABELIA
{
    public class UETweenScale : UETweener
    {
        public Vector3 from;
        public Vector3 to;

        [HideInInspector]
        public bool worldSpace = false;

        RectTransform mRectTrans;

        /// <summary>
        /// Cached transform.
        /// </summary>

        public RectTransform cachedTransform
        {
            get
            {
                if (mRectTrans == null)
                {
                    mRectTrans = GetComponent<RectTransform>();
                }

                return mRectTrans;
            }
        }

        [System.Obsolete("Use 'value' instead")]
        /// <summary>
        /// Tween's current value.
        /// </summary>

        public Vector3 position {
            // Despite its name, this forwards to value, the local scale.
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Tween's current value.
        /// </summary>

        public Vector3 value {
            get { return cachedTransform.localScale; }
            set { cachedTransform.localScale = value; }
        }

        void Awake()
        {
            mRectTrans = this.GetComponent<RectTransform>();

            // Copies the endpoints, worldSpace, style, curve and duration from a template of the
            // same type.
            if (templateNode != null && templateNode is UETweenScale)
            {
                from = (templateNode as UETweenScale).from;
                to = (templateNode as UETweenScale).to;
                worldSpace = (templateNode as UETweenScale).worldSpace;
                style = (templateNode as UETweenScale).style;
                animationCurve = (templateNode as UETweenScale).animationCurve;
                duration = (templateNode as UETweenScale).duration;
            }
        }

        /// <summary>
        /// Interpolate and update the scale.
        /// </summary>

        protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

        /// <summary>
        /// Start the tweening operation.
        /// </summary>

        static public UETweenScale Begin(GameObject go, float duration, Vector3 scale)
        {
            UETweenScale comp = UETweener.Begin<UETweenScale>(go, duration, 0f);
            // Captures the current scale as from; scaling from (1,1,1) to (2,2,2), the linear
            // blend in OnUpdate gives (1.5,1.5,1.5) at factor 0.5.
            comp.from = comp.value;
            comp.to = scale;

            // A zero or negative duration samples factor 1 immediately and disables the component.
            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }

        static public UETweenScale Begin(GameObject go, float duration, Vector3 scale, bool worldSpace)
        {
            UETweenScale comp = UETweener.Begin<UETweenScale>(go, duration, 0f);
            // worldSpace is recorded on the component before the start value is captured.
            comp.worldSpace = worldSpace;
            comp.from = comp.value;
            comp.to = scale;

            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }

        /// <summary>
        /// Editor menu actions that copy between the current scale and the endpoints.
        /// </summary>
        [ContextMenu("Set 'From' to current value")]
        public override void SetStartToCurrentValue() { from = value; }

        [ContextMenu("Set 'To' to current value")]
        public override void SetEndToCurrentValue() { to = value; }

        [ContextMenu("Assume value of 'From'")]
        void SetCurrentValueToStart() { value = from; }

        [ContextMenu("Assume value of 'To'")]
        void SetCurrentValueToEnd() { value = to; }
    }
}
