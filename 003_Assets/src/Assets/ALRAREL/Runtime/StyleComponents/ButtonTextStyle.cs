/*
 * Styles a button's label text from a ButtonTextStylesSettings asset. The font style is chosen by
 * the linked ButtonStyle's current Type together with the regular/alternative flag kept by
 * ConditionalTextStyleBase. Type changes are picked up two ways: through the TypeChanged
 * subscription made in OnRewire, and by comparing against the cached _currentType on each
 * OnUpdate. Both paths end in Invalidate.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using ButtonTextStylesSettings = Zallabex.ALRAREL.StyleSettings.ButtonTextStylesSettings;

namespace Zallabex.ALRAREL.StyleComponents
{
    [ExecuteInEditMode]
    internal sealed class ButtonTextStyle : ConditionalTextStyleBase
    {
        [Required, SerializeField]
        private ButtonTextStylesSettings _style;

        [Required, SerializeField]
        private ButtonStyle _buttonStyle;

        /// <summary>
        /// Last type seen by OnUpdate; it starts at the enum's default value.
        /// </summary>
        private ButtonType _currentType;

        protected override IFontStyle GetCurrentFontStyle(bool useAlternativeStyle)
        {
            return _style.GetSettings(_buttonStyle.Type).GetStyle(useAlternativeStyle);
        }

        protected override IStyle GetCurrentStyle()
        {
            return _style;
        }

        protected override void OnBeforeDestroy()
        {
            base.OnBeforeDestroy();
            // Unsubscribes so the ButtonStyle keeps no handler pointing at a destroyed component.
            _buttonStyle.TypeChanged -= TrackButtonType;
        }

        protected override void OnRewire()
        {
            base.OnRewire();
            if (!ReferenceEquals(_buttonStyle, null))
            {
                // Removing the handler before adding it keeps repeated OnRewire calls from
                // stacking duplicate subscriptions.
                _buttonStyle.TypeChanged -= TrackButtonType;
            }
            _buttonStyle.TypeChanged += TrackButtonType;
        }
        
        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Invalidate is called only when the type really differs from the last one seen, not
            // on every frame.
            if (_currentType == _buttonStyle.Type) { return; }
            _currentType = _buttonStyle.Type;
            Invalidate();
        }

        private void TrackButtonType()
        {
            Invalidate();
        }
    }
}
