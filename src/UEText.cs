/*
 * Wraps either a legacy UI Text or a TextMeshPro text on the same GameObject behind one text and
 * color API, chosen once by whether a Text component is found. For legacy Text with rich text
 * enabled, Update rewrites the alpha of every color tag to follow the component color's alpha
 * whenever that alpha changes, and setting text forces the same rewrite. SetElementGray swaps the
 * color for a gray one and restores the remembered original.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DRABELIA
{
    [RequireComponent(typeof(Text))]
    public class UEText : UEElement
    {
        public enum TextEllipsisType
        {
            NoEllipsis,
            EllipsisOnLeft,
            EllipsisOnRight
        }

        /// <summary>
        /// -1 means not yet checked. The result is cached as 1 or 0 so the lookup runs only once.
        /// </summary>
        private int i_isText = -1;
        public bool isText
        {
            get
            {
                if (i_isText == -1)
                {
                    i_isText = Text != null ? 1 : 0;
                }
                return i_isText == 1;
            }
        }

        private Text _text;
        public Text Text
        {
            get
            {
                if (_text == null)
                {
                    _text = GetComponent<Text>();
                }
                return _text;
            }
        }

        private TMP_Text _text_tmp;
        public TMP_Text Text_tmp
        {
            get
            {
                if (_text_tmp == null)
                {
                    _text_tmp = GetComponent<TMP_Text>();
                }
                return _text_tmp;
            }
        }

        public string text {
            get
            {
                if (!isText)
                    return Text_tmp.text;
                else
                    return Text.text;
            }
            set
            {
                if (isText)
                {
                    Text.text = value;
                    // Forced so new color tags take the current alpha even though the alpha itself
                    // has not changed.
                    UpdateRichTextAlpha(true);
                }
                else
                {
                    Text_tmp.text = value;
                }
            }
        }

        private languageType _curLanguageType = languageType.zh_Hans;
        public languageType curLanguageType
        {
            get => _curLanguageType;
            set => _curLanguageType = value;
        }

		[SerializeField]
		private string _textKey = string.Empty;

		public string textKey
		{
			get => _textKey;
			set => _textKey = value;
		}

		public Color orignalColor;
		/// <summary>
		/// The gray color last applied, or null when not grayed. Comparing it with color tells
		/// whether the current color is the original.
		/// </summary>
		private Color? gray;

        public Color color
        {
            get
            {
                if (!isText)
                    return Text_tmp.color;
                else
                    return Text.color;
            }
            set
            {
                if (isText)
                {
                    Text.color = value;
                }
                else
                {
                    Text_tmp.color = value;
                }
            }

        }

		void Update()
        {
			UpdateRichTextAlpha();
        }

        public override void SetElementGray(bool bGrey)
        {
            // The color is saved as the original unless it still equals the gray set earlier, so
            // graying twice does not store gray as the original.
            if (color != gray)
            {
                orignalColor = color;
            }

            if (bGrey)
            {
                color = GetGrayColor(color);
                gray = color;
            }
            else
            {
                color = orignalColor;
                gray = null;
            }

        }

        private static string colorTagPattern = @"<color=#([0-9a-fA-F]{6,8})>";
        private float originalA = -1;
        void UpdateRichTextAlpha(bool force = false)
        {
            if (!isText)
                return;
            if (!Text.supportRichText)  return;
            // force bypasses the alpha-changed check.
            if (force || originalA != color.a)
            {
                originalA = color.a;
                string richText = text;
                MatchCollection matchCollection = Regex.Matches(richText, colorTagPattern);
                if (matchCollection.Count <= 0) return;
                // Alpha becomes a hex byte, e.g. 1.0 gives 255 = FF and 0.25 gives (int)63.75 = 63
                // = 3F.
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
                        // A tag #11223344 with alpha 1 becomes #112233FF.
                        newHexColor = hexColor.Substring(0, 6) + newAlpha;
                    }
                    richText = richText.Replace(match.Value, match.Value.Replace(hexColor, newHexColor));
                }
                // Written to Text.text directly; the text setter would call this method again with
                // force.
                Text.text = richText;
            }
        }

        private const string ELLIPSIS = "…";
        private bool HasEllipsis { get; set; }
        private string RenderedText { get; set; }
        TextEllipsisType ellipsType;

        /// <summary>
        /// Cuts the text to the generator's visible character count and adds an ellipsis on the
        /// chosen side. It acts only when that count is positive and smaller than the text length.
        /// </summary>
        void ReplaceOutOfAreaTextWithEllipsis()
        {
            if (ellipsType == TextEllipsisType.NoEllipsis)
                return;
            var text = this.text;
            var textGenerator = Text.cachedTextGenerator;
            int characterCount = textGenerator.characterCountVisible;
            HasEllipsis = ((text.Length > characterCount) && characterCount > 0);
            if (HasEllipsis)
            {
                if (ellipsType == TextEllipsisType.EllipsisOnRight)
                {
                    // E.g. 10 characters with 6 visible keeps the first 5 plus the ellipsis, six
                    // in all.
                    this.text = text.Substring(0, characterCount - 1) + ELLIPSIS;
                }
                else if (ellipsType == TextEllipsisType.EllipsisOnLeft)
                {
                    // Keeps the last characterCount-1 characters after the ellipsis, so the result
                    // also fits the visible count.
                    this.text = ELLIPSIS + text.Substring(text.Length - characterCount + 1);
                }
            }
        }
    }
}
