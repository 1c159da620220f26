// Stand-in for TextMeshPro (TMPro): text components with their font materials, and the TMP
// dropdown and input field as their uGUI twins. Nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected Material m_sharedMaterial;
        Material m_fontMaterial;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }

        public Material fontSharedMaterial
        {
            get => m_sharedMaterial != null ? m_sharedMaterial : (m_sharedMaterial = new Material(Shader.Find("TextMeshPro/Distance Field")));
            set => m_sharedMaterial = value;
        }

        /// <summary>This text's own instance of the font material, copied from the shared one on first use.</summary>
        public Material fontMaterial
        {
            get => m_fontMaterial != null ? m_fontMaterial : (m_fontMaterial = new Material(fontSharedMaterial));
            set => m_fontMaterial = value;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>As its uGUI twin: value, template and onValueChanged.</summary>
    public class TMP_Dropdown : Dropdown { }

    /// <summary>As its uGUI twin: text, contentType and onValueChanged.</summary>
    public class TMP_InputField : InputField { }
}
