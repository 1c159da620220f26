/*
 * Tweens a RectTransform's local rotation between two Euler-angle vectors. OnUpdate either slerps
 * the two rotations or lerps each Euler component and converts the result, then writes it to
 * localRotation. Awake copies settings from a templateNode of the same type, and Begin starts from
 * the current rotation.
 */
using UnityEngine;

namespace DRABELIA
{
    public class UETweenRotation : UETweener
    {
        public Vector3 from;
        public Vector3 to;
        /// <summary>
        /// When true, Slerp takes the shortest arc; when false, angles are lerped per axis, so 0 to
        /// 360 on z is a full turn. For from z=0 and to z=270 at factor 0.5, the per-axis path
        /// gives 135 while Slerp gives -45 (315).
        /// </summary>
        public bool quaternionLerp;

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

        public Quaternion rotation {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Tween's current value.
        /// </summary>

        public Quaternion value {
            get { return cachedTransform.localRotation; }
            set { cachedTransform.localRotation = value; }
        }

        void Awake()
        {
            // Also copies quaternionLerp from the template, along with the endpoints, style, curve
            // and duration.
            if (templateNode != null && templateNode is UETweenRotation)
            {
                from = (templateNode as UETweenRotation).from;
                to = (templateNode as UETweenRotation).to;
                quaternionLerp = (templateNode as UETweenRotation).quaternionLerp;
                style = (templateNode as UETweenRotation).style;
                animationCurve = (templateNode as UETweenRotation).animationCurve;
                duration = (templateNode as UETweenRotation).duration;
            }
        }

        /// <summary>
        /// Interpolate and update the rotation.
        /// </summary>

        protected override void OnUpdate(float factor, bool isFinished) { value = quaternionLerp ? Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor) : Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor))); }

        /// <summary>
        /// Start the tweening operation.
        /// </summary>

        static public UETweenRotation Begin(GameObject go, float duration, Quaternion rot)
        {
            UETweenRotation comp = UETweener.Begin<UETweenRotation>(go, duration, 0f);
            // eulerAngles returns angles in 0 to 360, so without quaternionLerp a move from 350 to
            // 10 degrees travels 340 degrees the long way.
            comp.from = comp.value.eulerAngles;
            comp.to = rot.eulerAngles;

            // A non-positive duration applies the end rotation at once and disables the tween.
            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }

        [ContextMenu("Set 'From' to current value")]
        public override void SetStartToCurrentValue() { from = value.eulerAngles; }

        [ContextMenu("Set 'To' to current value")]
        public override void SetEndToCurrentValue() { to = value.eulerAngles; }

        [ContextMenu("Assume value of 'From'")]
        void SetCurrentValueToStart() { value = Quaternion.Euler(from); }

        [ContextMenu("Assume value of 'To'")]
        void SetCurrentValueToEnd() { value = Quaternion.Euler(to); }

    }
}
