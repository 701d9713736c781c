/*
 * Sizes and colours a divider from a DividerStylesSettings asset. OnRewire caches the child
 * RawImage and the LayoutElement. OnApplyStyle then writes the preferred height and the background
 * colour, which relies on OnRewire having run first.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using DividerStylesSettings = Zallabex.ALRAREL.StyleSettings.DividerStylesSettings;

namespace Zallabex.ALRAREL.StyleComponents
{
    public sealed class DividerStyle : StyleBase
    {
        [Required, SerializeField]
        private DividerStylesSettings _styles;

        [SerializeField]
        private DividerSize _size;

        private RawImage _background;
        
        private RectTransform _dividerLine;

        private LayoutElement _layout;

        protected override IStyle GetCurrentStyle()
        {
            return _styles;
        }

        protected override void OnApplyStyle()
        {
            // The spacing for the size counts twice, plus the line thickness. Example with
            // defaults and Medium: 16 * 2 + 2 = 34. An unknown DividerSize makes GetHeight throw.
            _layout.preferredHeight = _styles.GetHeight(_size) * 2 + _styles.DividerHeight();
            _background.color = _styles.BackgroundColor();
        }

        protected override void OnRewire()
        {
            _background = GetComponentInChildren<RawImage>();
            _layout = GetComponent<LayoutElement>();
            _dividerLine = GetComponentInChildren<RectTransform>();
        }
    }
}
