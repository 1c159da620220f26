/*
 * Tweens a RectTransform's position between from and to, either as anchoredPosition3D or, with
 * worldSpace, as world position. The tweener base drives OnUpdate with a factor, and OnUpdate
 * blends the endpoints linearly and writes value. Awake copies settings from a templateNode of the
 * same type. The static Begin overloads start a tween from the current position and jump straight
 * to the end when duration is not positive.
 */
using UnityEngine;

namespace DRABELIA
{
    public class UETweenPosition : UETweener
    {
        public Vector3 from;
        public Vector3 to;

        [HideInInspector]
        public bool worldSpace = false;

        /// <summary>
        /// Cached by Awake and refilled lazily by cachedTransform.
        /// </summary>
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
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Tween's current value.
        /// </summary>

        public Vector3 value
        {
            get
            {
                // The space chosen here decides what from and to mean, so worldSpace must be set
                // before they are captured.
                return worldSpace ? cachedTransform.position : cachedTransform.anchoredPosition3D;
            }
            set
            {
                if (worldSpace)
                {
                    cachedTransform.position = value;
                }
                else
                {
                    cachedTransform.anchoredPosition3D = value;
                }
            }
        }

        void Awake()
        {
            mRectTrans = this.GetComponent<RectTransform>();

            // Copies the endpoints, style, curve and duration, but not worldSpace, from a template
            // of the same tween type.
            if (templateNode != null && templateNode is UETweenPosition)
            {
                from = (templateNode as UETweenPosition).from;
                to = (templateNode as UETweenPosition).to;
                style = (templateNode as UETweenPosition).style;
                animationCurve = (templateNode as UETweenPosition).animationCurve;
                duration = (templateNode as UETweenPosition).duration;
            }
        }

        /// <summary>
        /// Interpolate and update the position.
        /// </summary>

        protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

        /// <summary>
        /// Start the tweening operation.
        /// </summary>

        static public UETweenPosition Begin(GameObject go, float duration, Vector3 pos)
        {
            UETweenPosition comp = UETweener.Begin<UETweenPosition>(go, duration, 0f);
            // The start is the object's current position; going from (0,0,0) to (100,50,0),
            // OnUpdate at factor 0.25 writes (25,12.5,0).
            comp.from = comp.value;
            comp.to = pos;

            // A zero or negative duration samples the end (factor 1) at once and disables the
            // component so it does not keep updating.
            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }

        static public UETweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
        {
            UETweenPosition comp = UETweener.Begin<UETweenPosition>(go, duration, 0f);
            // worldSpace is set before value is read, so from is captured in the same space the
            // tween will write.
            comp.worldSpace = worldSpace;
            comp.from = comp.value;
            comp.to = pos;

            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }

        /// <summary>
        /// Editor menu actions that copy between the current position and the endpoints.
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
