/*
 * Lets callers read and write one text and one color, whether a TextMesh Pro component or a uGUI
 * Text draws the object. Awake links both components and treats an existing Text as already
 * downgraded. Otherwise, DowngradeFont disables the TMP component and rebuilds its look on a uGUI
 * Text: alignment, style, case, overflow, outline, gradient, underlay shadow and the wave and
 * swing effects. After that, the text and color accessors route to the uGUI Text.
 */
using Belsavel.Core;
using Belsavel.Core.Styles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Belsavel.UI
{
    /// <summary>
    /// With this attribute, Awake, and so the linking and an optional downgrade, also runs in the
    /// editor as well as in play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class FontController : MonoBehaviour
    {
        /// <summary>
        /// Only Awake checks this flag.
        /// </summary>
        public bool ForceDowngradeOnStartup;

        private TextMeshProUGUI _TMPText;
        private Text _uguiText;
        /// <summary>
        /// Once set to true, this flag is never reset, so routing to the uGUI Text is one-way.
        /// </summary>
        private bool _hasDowngraded;

        public string text
        {
            get
            {
                if (_hasDowngraded)
                {
                    return _uguiText.text;
                }
                else
                {
                    return (_TMPText != null) ? _TMPText.text : _uguiText.text;
                }
            }
            set
            {
                // Null is written as an empty string, so the text components never receive null
                // from this setter.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_hasDowngraded)
                {
                    if (_uguiText == null)
                        Debug.LogError("FontController didn't have its awake called yet.  Consider a delay before changing the text");
                    else
                        _uguiText.text = value;
                }
                else
                {
                    // If the TMP field is still unlinked, as it is before Awake runs, the write is
                    // dropped and an error is logged instead of throwing.
                    if (_TMPText == null)
                        Debug.LogError("FontController didn't have its awake called yet.  Consider a delay before changing the text");
                    else
                        _TMPText.text = value;
                }
            }
        }

        [ExcludeFromStyle]
        public Color color
        {
            get
            {
                if (_hasDowngraded)
                {
                    return _uguiText.color;
                }
                else
                {
                    return (_TMPText != null) ? _TMPText.color : _uguiText.color;
                }
            }
            set
            {
                if (_hasDowngraded)
                {
                    _uguiText.color = value;
                }
                else
                {
                    _TMPText.color = value;
                }
            }
        }
        private void Awake()
        {
            LinkComponents();
            // An existing uGUI Text means uGUI already draws the object. The object therefore
            // counts as downgraded, and ForceDowngradeOnStartup is skipped.
            if (_uguiText != null)
            {
                _hasDowngraded = true;
            }
            if (!_hasDowngraded && ForceDowngradeOnStartup)
            {
                DowngradeFont();
            }
        }

        public void LinkComponents()
        {
            // Linking happens only while both fields are null. Later calls keep the first
            // references and do not query the components again.
            if ((_TMPText == null) && (_uguiText == null))
            {
                _TMPText = GetComponent<TextMeshProUGUI>();
                _uguiText = GetComponent<Text>();
            }
        }

        /// <summary>
        /// Replace the TMP text component with a uGUI Text component.
        /// </summary>
        public void DowngradeFont()
        {
            // Returning early here means repeated calls add no duplicate Outline, Shadow or effect
            // components.
            if (_hasDowngraded)
            {
                return;
            }

            // Without a TMP source there is nothing to copy, so the method stops without setting
            // the downgraded flag.
            if (_TMPText)
            {
                _TMPText.enabled = false;
            }
            else
            {
                Debug.LogWarning("Text object [" + this.name + "] doesn't contain a TextMesh Pro component to downgrade.");
                return;
            }

            // Add the uGUI Text component if it doesn't exist yet.
            if (_uguiText == null)
            {
                _uguiText = gameObject.AddComponent<Text>();
            }

            // Copy the properties
            _uguiText.alignment = ConvertAlignmentTMP_To_UGUI(_TMPText.alignment);
            // uGUI font sizes are integers. For example, a TMP size of 36.6 rounds to 37.
            _uguiText.fontSize = Mathf.RoundToInt(_TMPText.fontSize);
            _uguiText.font = OSFontManager.FallbackFont;
            _uguiText.fontStyle = ConvertStyleTMP_To_UGUI(_TMPText.fontStyle);
            _uguiText.color = _TMPText.color;
            _uguiText.supportRichText = _TMPText.richText;

            string uguiString = _TMPText.text;
            int fontStyle = (int)_TMPText.fontStyle;
            // uGUI has no case styles, so TMP's lower or upper case is baked into the string
            // itself. When both bits are set, lower case wins.
            if ((fontStyle & (int)FontStyles.LowerCase) == (int)FontStyles.LowerCase) // Lower case style
            {
                uguiString = uguiString.ToLower();
            }
            else if ((fontStyle & (int)FontStyles.UpperCase) == (int)FontStyles.UpperCase) // Upper case style
            {
                uguiString = uguiString.ToUpper();
            }
            _uguiText.text = uguiString;

            // Set Overflow Options
            if (_TMPText.enableWordWrapping)
            {
                // Truncate gives wrap plus vertical truncation whether wrapping is on or off.
                // Other modes give wrap with vertical overflow when wrapping is on, and horizontal
                // overflow with vertical truncation when it is off.
                if (_TMPText.OverflowMode == TextOverflowModes.Truncate)
                {
                    _uguiText.horizontalOverflow = HorizontalWrapMode.Wrap;
                    _uguiText.verticalOverflow = VerticalWrapMode.Truncate;
                }
                else
                {
                    _uguiText.horizontalOverflow = HorizontalWrapMode.Wrap;
                    _uguiText.verticalOverflow = VerticalWrapMode.Overflow;
                }
            }
            else
            {
                if (_TMPText.OverflowMode == TextOverflowModes.Truncate)
                {
                    _uguiText.horizontalOverflow = HorizontalWrapMode.Wrap;
                    _uguiText.verticalOverflow = VerticalWrapMode.Truncate;
                }
                else
                {
                    _uguiText.horizontalOverflow = HorizontalWrapMode.Overflow;
                    _uguiText.verticalOverflow = VerticalWrapMode.Truncate;
                }
            }

			// Add outline component
            bool hasUnderlay;
			// An outline is added only for a positive TMP outline width. The width is scaled by 3
			// to get the effect distance, so a width of 0.2 gives (0.6, 0.6).
			bool applyOutline = _TMPText.outlineWidth > 0;
            if (applyOutline)
            {
                Outline outline = gameObject.AddComponent<Outline>();
                outline.effectColor = _TMPText.outlineColor;
                float offset = _TMPText.outlineWidth;
                outline.effectDistance = new Vector2(offset, offset) * 3f;
            }

            // Add Gradient Component
            if (_TMPText.enableVertexGradient)
            {
                // Only the top-left and bottom-left TMP gradient colors carry over, as the two
                // vertices of a local Gradient.
                VertexGradient vertexGradient = _TMPText.colorGradient;
                Gradient gradient = gameObject.AddComponent<Gradient>();
                gradient.gradientMode = GradientMode.Local;
                gradient.vertex1 = vertexGradient.topLeft;
                gradient.vertex2 = vertexGradient.bottomLeft;
                gradient.overwriteAllColor = _TMPText.overrideColorTags;
            }

            // Adding Shadow Component
            Material fontMaterial = _TMPText.fontMaterial;
            if (fontMaterial != null)
            {
                // An underlay keyword on the TMP material becomes a Shadow with the underlay
                // color. Its offsets are doubled, so (1, -1) becomes an effect distance of (2,
                // -2).
                hasUnderlay = fontMaterial.shaderKeywords.Contains("UNDERLAY_ON");
                if (hasUnderlay)
                {
                    Shadow shadow = gameObject.AddComponent<Shadow>();
                    shadow.effectColor = fontMaterial.GetColor("_UnderlayColor");
                    float underlayOffsetX = fontMaterial.GetFloat("_UnderlayOffsetX");
                    float underlayOffsetY = fontMaterial.GetFloat("_UnderlayOffsetY");
                    shadow.effectDistance = new Vector2(underlayOffsetX, underlayOffsetY) * 2f;
                }
            }

            // Wave Transform
            TextSimpleWaveTMP textWave = GetComponent<TextSimpleWaveTMP>();
            if (textWave != null)
            {
                // The wave effect is moved to its uGUI counterpart with the same curve and speed,
                // and the TMP version is destroyed.
                TextSimpleWaveUGUI uguiWave = gameObject.AddComponent<TextSimpleWaveUGUI>();
                uguiWave.curveForText = textWave.curveForText;
                uguiWave.Speed = textWave.Speed;
                Destroy(textWave);
            }

            // Swing Transform
            TextSwingTMP textSwing = GetComponent<TextSwingTMP>();
            if (textSwing != null)
            {
                TextSwingUGUI uguiSwing = gameObject.AddComponent<TextSwingUGUI>();
                // The swing angle range is scaled by 12 on the uGUI side, while the speed range is
                // copied unchanged.
                uguiSwing.AngleRange = textSwing.AngleRange * 12f;
                uguiSwing.SpeedRange = textSwing.SpeedRange;
                Destroy(textSwing);
            }

            // This flag is set last, so both early returns above leave the object still routed to
            // TMP.
            _hasDowngraded = true;
        }

        /// <summary>
        /// Only the nine corner, edge and center options map directly. Any other TMP alignment
        /// falls back to MiddleLeft.
        /// </summary>
        private TextAnchor ConvertAlignmentTMP_To_UGUI(TextAlignmentOptions alignment)
        {
            switch (alignment)
            {
                case TextAlignmentOptions.Top: return TextAnchor.UpperCenter;
                case TextAlignmentOptions.TopLeft: return TextAnchor.UpperLeft;
                case TextAlignmentOptions.TopRight: return TextAnchor.UpperRight;
                case TextAlignmentOptions.Left: return TextAnchor.MiddleLeft;
                case TextAlignmentOptions.Right: return TextAnchor.MiddleRight;
                case TextAlignmentOptions.Center: return TextAnchor.MiddleCenter;
                case TextAlignmentOptions.Bottom: return TextAnchor.LowerCenter;
                case TextAlignmentOptions.BottomLeft: return TextAnchor.LowerLeft;
                case TextAlignmentOptions.BottomRight: return TextAnchor.LowerRight;
            }
            return TextAnchor.MiddleLeft;
        }

        /// <summary>
        /// Only the bold and italic bits are read, and other TMP style flags are dropped. For
        /// example, Bold plus Underline gives FontStyle.Bold.
        /// </summary>
        private FontStyle ConvertStyleTMP_To_UGUI(FontStyles style)
        {
            int style_Int = (int)style;
            bool isBold = (style_Int & (int)FontStyles.Bold) == (int)FontStyles.Bold;
            bool isItalic = (style_Int & (int)FontStyles.Italic) == (int)FontStyles.Italic;

            if (isBold)
            {
                if (isItalic) return FontStyle.BoldAndItalic;
            }
            if (isBold)
            {
                return FontStyle.Bold;
            }
            if (isItalic)
            {
                return FontStyle.Italic;
            }
            return FontStyle.Normal;
        }
    }
}
