// Stand-in for uGUI (UnityEngine.UI): graphics, selectables, ScrollRect, the graphic raycaster,
// layout groups and ContentSizeFitter. There is no renderer and no layout pass; value setters raise
// their onValueChanged only when the value changes, and a clicked dropdown shows a copy of its template.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        public bool raycastTarget = true;
        public Vector4 raycastPadding;

        public static Material defaultGraphicMaterial => s_DefaultMaterial ? s_DefaultMaterial : (s_DefaultMaterial = new Material(Shader.Find("UI/Default")));

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set => m_Material = value; }

        /// <summary>Asks for a redraw; the stand-in draws nothing.</summary>
        public virtual void SetAllDirty() { }

        /// <summary>True when the world rect, less raycastPadding (left, bottom, right, top), holds the point.</summary>
        internal bool Contains(Vector2 point)
        {
            var rt = (RectTransform)transform;
            Rect r = rt.rect;
            // Tests the point against world x and y with no camera or screen conversion, whereas
            // Unity's raycaster works in screen coordinates through the canvas camera.
            Vector2 min = rt.TransformPoint(new Vector2(r.x + raycastPadding.x, r.y + raycastPadding.y));
            Vector2 max = rt.TransformPoint(new Vector2(r.x + r.width - raycastPadding.z, r.y + r.height - raycastPadding.w));
            return point.x >= Mathf.Min(min.x, max.x) && point.x <= System.Math.Max(min.x, max.x)
                && point.y >= Mathf.Min(min.y, max.y) && point.y <= System.Math.Max(min.y, max.y);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class TextGenerator
    {
        public int characterCountVisible;
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public bool supportRichText = true;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }

        /// <summary>With no layout, every character counts as visible.</summary>
        public TextGenerator cachedTextGenerator => new TextGenerator { characterCountVisible = m_Text.Length };
    }

    public class Selectable : UIBehaviour
    {
        public Graphic targetGraphic;

        /// <summary>Writes the value and raises the event, only when the value changes.</summary>
        internal static void Change<T>(ref T field, T value, UnityEvent<T> changed)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            changed.Invoke(value);
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here and there is no interactable check; Unity's Button
            // reacts only to the left button and only when interactable.
            if (isActiveAndEnabled) onClick.Invoke();
        }

        /// <summary>A submit presses the button as a click does.</summary>
        public virtual void OnSubmit(BaseEventData eventData) => OnPointerClick(null);
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set => Change(ref m_IsOn, value, onValueChanged);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// Plain fields: changing the range leaves value unclamped, while Unity's Slider re-clamps
        /// value when minValue or maxValue is set.
        /// </summary>
        public float minValue = 0f, maxValue = 1f;
        [SerializeField] float m_Value;

        public float value
        {
            get => m_Value;
            set => Change(ref m_Value, Mathf.Clamp(value, minValue, maxValue), onValueChanged);
        }
    }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        public class DropdownEvent : UnityEvent<int> { }

        public DropdownEvent onValueChanged = new DropdownEvent();
        public RectTransform template;
        [SerializeField] int m_Value;
        GameObject m_List;

        /// <summary>A click shows an active copy of the template beside it, or hides the shown one.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || template == null) return;
            if (m_List != null) Destroy(m_List);
            else (m_List = Instantiate(template.gameObject, template.parent)).SetActive(true);
        }

        public int value
        {
            get => m_Value;
            // Any int is stored as given; Unity's Dropdown clamps value to its options list, which
            // this stub lacks.
            set => Change(ref m_Value, value, onValueChanged);
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        public class OnChangeEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public ContentType contentType;
        [SerializeField] string m_Text = "";

        public string text
        {
            get => m_Text;
            // Any non-null string is kept as given; Unity validates new text against contentType.
            set => Change(ref m_Text, value ?? "", onValueChanged);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        /// <summary>Moves the content by the pointer's movement on the enabled axes.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null || !isActiveAndEnabled) return;
            Vector2 move = new Vector2(horizontal ? eventData.delta.x : 0f, vertical ? eventData.delta.y : 0f);
            if (move == Vector2.zero) return;
            content.anchoredPosition += move;
            // Passes the content's anchoredPosition where Unity passes normalizedPosition, and
            // applies no clamping, elasticity or inertia.
            onValueChanged.Invoke(content.anchoredPosition);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    /// <summary>Lets the event system hit the graphics whose nearest Canvas is its own.</summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour { }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
        public Constraint constraint;
        public int constraintCount = 2;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit, verticalFit;
    }
}
