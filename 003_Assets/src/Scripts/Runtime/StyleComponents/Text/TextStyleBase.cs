/*
 * Applies a font style to the legacy UI Text on this object: font, font style, size, color and the
 * line spacing the style computes. SetStyle stores an override that wins over the subclass's font
 * style until it is set back to null, and invalidates so the change is reapplied. OnRewire looks
 * up the Text with GetComponent.
 */
using JetBrains.Annotations;
using UnityEngine;
using Text = UnityEngine.UI.Text;

namespace Zallabex.ALRAREL.StyleComponents
{
    [DisallowMultipleComponent]
    public abstract class TextStyleBase : StyleBase
    {
        private Text _label;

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
            OnApplyStyle(style);
        }

        protected override void OnRewire()
        {
            _label = GetTextComponent();
        }

        [NotNull]
        private Text GetTextComponent()
        {
            return GetComponent<Text>();
        }

        private void OnApplyStyle([NotNull] IFontStyle style)
        {
            _label.font = style.Font;
            _label.fontStyle = style.Style;
            _label.fontSize = style.Size;
            _label.color = style.Color;
            _label.lineSpacing = style.GetLineSpacing();
        }
    }
}
