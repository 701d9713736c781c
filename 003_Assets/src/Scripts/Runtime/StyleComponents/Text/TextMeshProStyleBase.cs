/*
 * Applies a font style to the TextMeshPro text on this object. It sets font, style, size and
 * color, then line spacing and vertical margins that pad the text block to a whole multiple of the
 * style's line height. SetStyle sets an override that wins over the subclass's style until it is
 * set back to null, and invalidates so the change is applied.
 */
using JetBrains.Annotations;
using TMPro;

using UnityEngine;

namespace Zallabex.ALRAREL.StyleComponents
{
    [DisallowMultipleComponent, RequireComponent(typeof(TMP_Text))]
    internal abstract class TextMeshProStyleBase : StyleBase
    {
        // ReSharper disable once InconsistentNaming
        private const float TopWeight = 0.7F;

        private TMP_Text _label;

        [CanBeNull]
        private IFontStyle _override;

        [NotNull]
        protected abstract IFontStyle GetCurrentFontStyle();

        internal void SetStyle([CanBeNull] IFontStyle style)
        {
            _override = style;
            Invalidate();
        }

        protected override void OnApplyStyle()
        {
            var style = _override ?? GetCurrentFontStyle();
            ApplyStyle(style);
        }

        protected override void OnRewire()
        {
            _label = GetComponent<TMP_Text>();
        }

        private void ApplyStyle([NotNull] IFontStyle style)
        {
            _label.font = style.TextMeshProFont;
            _label.fontStyle = style.TextMeshProStyle;
            _label.fontSize = style.Size;
            _label.color = style.Color;
            _label.lineSpacing = GetLineSpacing(style);
            // The mesh is rebuilt first because GetMargin reads preferredHeight, which must
            // reflect the new font, size and spacing.
            _label.ForceMeshUpdate();
            _label.margin = GetMargin(style);
        }

        private float GetLineSpacing([NotNull] IFontStyle style)
        {
            if (style.LineHeight <= 0) return 0;
            var sizeRatio = (float) style.Size / style.TextMeshProFont.faceInfo.pointSize;
            var defaultLineHeight = _label.font.faceInfo.lineHeight;
            // Example: size 20 on a font with point size 40 gives ratio 0.5; line height 24 with a
            // font line height of 40 gives 24 / 0.5 − 40 = 8.
            return style.LineHeight / sizeRatio - defaultLineHeight;
        }

        private Vector4 GetMargin([NotNull] IFontStyle style)
        {
            if (style.LineHeight <= 0) return Vector4.zero;
            var preferredHeight = _label.preferredHeight - _label.margin.y -_label.margin.w;
            // Example: text height 50 with line height 24 rounds up to 3 lines, or 72, so 22 is
            // added: 15.4 above and 6.6 below.
            var margin = Mathf.CeilToInt(preferredHeight / style.LineHeight) * style.LineHeight - preferredHeight;
            var topMargin = margin * TopWeight;
            var bottomMargin = margin - topMargin;
            return new Vector4(0, topMargin, 0, bottomMargin);
        }
    }
}
