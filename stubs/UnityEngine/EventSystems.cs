// Stand-in for UnityEngine.EventSystems: UIBehaviour, the handler interfaces, event data,
// ExecuteEvents, EventTrigger, the EventSystem with its raycast, and the standalone input module
// that reads the pointer device set through EngineLoop.SetPointer.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class BaseEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }

        public GameObject selectedObject
        {
            get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
            set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value); }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position, delta;
        public GameObject pointerPress, pointerDrag;
        public RaycastResult pointerCurrentRaycast;
        public bool dragging;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);
        public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);

        static T[] Handlers<T>(GameObject target) =>
            target == null || !target.activeInHierarchy ? new T[0] : target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();

        /// <summary>Runs the function on each active handler of T on the target itself.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            // A handler that throws ends the loop, and the exception reaches the caller. Unity's
            // ExecuteEvents catches and logs each handler's exception and goes on to the next.
            foreach (var h in handlers) functor(h, eventData);
            return handlers.Length > 0;
        }

        /// <summary>The nearest object, from the target up, that has an active handler of T.</summary>
        internal static GameObject GetEventHandler<T>(GameObject target) where T : IEventSystemHandler
        {
            for (var t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Length > 0) return t.gameObject;
            }
            return null;
        }

        internal static GameObject ExecuteHierarchy<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handler = GetEventHandler<T>(target);
            Execute(handler, eventData, functor);
            return handler;
        }
    }

    /// <summary>
    /// Only the seven events below reach the triggers here. Entries for enter, exit, drop, scroll,
    /// select, deselect, move, cancel, update-selected or potential-drag never fire, while Unity's
    /// EventTrigger handles all of them.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, ISubmitHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Dispatch(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToArray())
            {
                if (e.eventID == id) e.callback.Invoke(data);
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData) => Dispatch(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Dispatch(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Dispatch(EventTriggerType.PointerClick, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Dispatch(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Dispatch(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Dispatch(EventTriggerType.EndDrag, eventData);
        public virtual void OnSubmit(BaseEventData eventData) => Dispatch(EventTriggerType.Submit, eventData);
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        GameObject m_Selected;

        public GameObject currentSelectedGameObject => m_Selected;
        /// <summary>
        /// This only stores the object. Unity's SetSelectedGameObject also sends deselect to the
        /// old selection and select to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => m_Selected = selected;

        protected override void OnEnable() { current = this; }

        protected override void OnDisable()
        {
            if (current == this) current = null;
        }

        /// <summary>Every active Graphic with raycastTarget, whose nearest Canvas has an enabled
        /// GraphicRaycaster and whose world rect, less its raycastPadding, holds the position, front
        /// to back (last drawn first).</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var drawn = new List<Graphic>();
            foreach (var go in EngineLoop.objects.Where(o => o.transform.parent == null))
                drawn.AddRange(go.GetComponentsInChildren<Graphic>());
            // Hits are ordered by the roots' order in the object list and the hierarchy under
            // them, without regard to Canvas.sortingOrder. Unity takes the sorting order into
            // account when ordering raycast results.
            for (int i = drawn.Count - 1; i >= 0; i--)
            {
                var g = drawn[i];
                var canvas = g.GetComponentInParent<Canvas>();
                var raycaster = canvas != null ? canvas.GetComponent<GraphicRaycaster>() : null;
                if (g.isActiveAndEnabled && g.raycastTarget && raycaster != null && raycaster.isActiveAndEnabled && g.Contains(eventData.position))
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }

        protected virtual void Update()
        {
            var module = GetComponent<StandaloneInputModule>();
            if (module != null && module.isActiveAndEnabled) module.Process();
        }
    }

    public class StandaloneInputModule : UIBehaviour
    {
        PointerEventData m_Pointer;
        bool m_WasPressed;

        EventSystem eventSystem => GetComponent<EventSystem>();

        /// <summary>Reads the pointer device: press, move while pressed, release.</summary>
        public virtual void Process()
        {
            if (m_Pointer == null) m_Pointer = new PointerEventData(eventSystem);
            var p = m_Pointer;
            p.delta = EngineLoop.pointerPosition - p.position;
            p.position = EngineLoop.pointerPosition;
            var hits = new List<RaycastResult>();
            eventSystem.RaycastAll(p, hits);
            p.pointerCurrentRaycast = hits.FirstOrDefault();
            GameObject hit = p.pointerCurrentRaycast.gameObject;
            bool pressed = EngineLoop.pointerPressed;

            if (pressed && !m_WasPressed)
            {
                p.pointerPress = ExecuteEvents.ExecuteHierarchy(hit, p, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
                eventSystem.SetSelectedGameObject(p.pointerPress);
                p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
                p.dragging = false;
            }
            else if (pressed && p.delta != Vector2.zero)
            {
                ProcessDrag(p);
            }
            else if (!pressed && m_WasPressed)
            {
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
                // A drag does not cancel the click here. Unity sends pointer-up and drops the
                // click as soon as a drag starts on an object other than the press target.
                if (p.pointerPress != null && p.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit))
                    ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerClickHandler);
                // No drop event goes to the object under the pointer, which Unity's module sends
                // on release.
                if (p.dragging) ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.endDragHandler);
                p.pointerPress = null;
                p.pointerDrag = null;
                p.dragging = false;
            }
            m_WasPressed = pressed;
        }

        /// <summary>Sends begin-drag once, then drag, to the pointer's drag target.</summary>
        protected virtual void ProcessDrag(PointerEventData pointerEvent)
        {
            if (pointerEvent.pointerDrag == null) return;
            // The drag begins on the first move, with no threshold like Unity's
            // pixelDragThreshold.
            if (!pointerEvent.dragging)
            {
                ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.beginDragHandler);
                pointerEvent.dragging = true;
            }
            ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.dragHandler);
        }
    }
}
