/*
 * Wraps a TextMeshProUGUI on the same GameObject, exposes its text and color, and stores a text
 * key and a language value. When the element is grayed, it swaps the font material for a gray
 * variant. SetElementGray remembers the material in use before graying and restores it when gray
 * is turned off. GetTMP_GrayMaterial builds one gray copy per instance and refreshes that copy's
 * properties on later calls.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DRABELIA
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class UETMPText : UEElement
    {
        public enum TextEllipsisType
        {
            NoEllipsis,
            EllipsisOnLeft,
            EllipsisOnRight
        }

        TextMeshProUGUI _text;
        public TextMeshProUGUI Text
        {
            get
            {
                if (_text == null)
                {
                    // Looked up once and cached; RequireComponent ensures the component is present
                    // on this GameObject.
                    _text = GetComponent<TextMeshProUGUI>();
                }
                return _text;
            }
        }

        public string text {
            get => Text.text;
            set
            {
                Text.text = value;
            }
        }

		public string textKey
		{
			get => _textKey;
			set => _textKey = value;
		}

		[SerializeField]
		private string _textKey = string.Empty;

		private languageType _curLanguageType = languageType.zh_Hans;
		public languageType curLanguageType
		{
			get => _curLanguageType;
			set => _curLanguageType = value;
		}

		public Color orignalColor;
		private Color gray = Color.black;

        public Color color
        {
            get => Text.color;
            set => Text.color = value;
        }

		void Update()
        {
        }

        Material m_srcMat;
        Material m_TMP_GrayMat;
        public override void SetElementGray(bool bGrey)
        {
            // Does nothing when there is no text component or no shared font material.
            if (Text == null || Text.fontSharedMaterial == null)
                return;

            // The source is captured only while the current material is not the gray copy, so
            // graying twice still keeps the real original for restoring.
            if (bGrey && Text.fontMaterial != m_TMP_GrayMat)
            {
                m_srcMat = Text.fontMaterial;
            }

            if (bGrey)
            {
                if (m_srcMat != null)
                {
                    Text.fontMaterial = GetTMP_GrayMaterial(m_srcMat);
                    Text.SetAllDirty();
                }
            }
            else
            {
                // Ungraying before any graying does nothing, since no source material has been
                // captured.
                if (m_srcMat != null)
                {
                    Text.fontMaterial = m_srcMat;
                    Text.SetAllDirty();
                }
            }
        }

        public Material GetTMP_GrayMaterial(Material srcMat)
        {
            if (m_TMP_GrayMat == null)
            {
                // The first call copies the source material and swaps in a gray distance-field
                // shader, choosing the mobile variant when the source shader's name contains
                // /Mobile/, then copies across the enabled keywords.
                m_TMP_GrayMat = new Material(srcMat);
                m_TMP_GrayMat.shader = m_TMP_GrayMat.shader.name.IndexOf("/Mobile/") > -1 ? Shader.Find("TextMeshPro/Mobile/Distance Field Gray") : Shader.Find("TextMeshPro/Distance Field Gray");

                for (var i = 0; i < srcMat.enabledKeywords.Length; i++)
                {
                    m_TMP_GrayMat.EnableKeyword(srcMat.enabledKeywords[i].name);
                }
            }
            else
            {
                // Later calls only copy properties from the new source and keep the gray shader
                // chosen at creation.
                m_TMP_GrayMat.CopyPropertiesFromMaterial(srcMat);
            }

            return m_TMP_GrayMat;

        }

        /// <summary>
        /// Matches a color tag with 6 or 8 hex digits; group 1 holds the digits.
        /// </summary>
        private static string colorTagPattern = @"<color=#([0-9a-fA-F]{6,8})>";
        private float originalA = -1;
        void UpdateRichTextAlpha()
        {
            // Runs only when the alpha differs from the last one seen; the first call always runs
            // because originalA starts at -1.
            if (originalA != color.a)
            {
                originalA = color.a;
                string richText = text;
                MatchCollection matchCollection = Regex.Matches(richText, colorTagPattern);
                if (matchCollection.Count <= 0) return;
                // Alpha in 0..1 becomes a two-digit hex byte, e.g. 0.5 gives (int)127.5=127,
                // written 7F.
                string newAlpha = ((int)(originalA * 255)).ToString("X2");
                foreach (Match match in matchCollection)
                {
                    var hexColor = match.Groups[1].Value;
                    var newHexColor = string.Empty;
                    if (hexColor.Length == 6)//RGB
                    {
                        newHexColor = hexColor + newAlpha;
                    }
                    else if (hexColor.Length == 8)//RGBA
                    {
                        // Eight-digit colors keep their RGB part and have their alpha replaced.
                        newHexColor = hexColor.Substring(0, 6) + newAlpha;
                    }
                    richText = richText.Replace(match.Value, match.Value.Replace(hexColor, newHexColor));
                }
                text = richText;
            }
        }

        private const string ELLIPSIS = "…";
        private bool HasEllipsis { get; set; }
        private string RenderedText { get; set; }
        TextEllipsisType ellipsType;
    }
}
