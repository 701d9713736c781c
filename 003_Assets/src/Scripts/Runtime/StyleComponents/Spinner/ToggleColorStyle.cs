/*
 * Chooses between an off style and an on style by the Toggle's isOn and passes the chosen colors
 * to SelectableColorStyleBase. It can also swap a background Image's sprite. Each change of the
 * toggle's value calls Invalidate, the same call StyleBase makes on a theme change.
 */
using Zallabex.ALRAREL.StyleSettings;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(Toggle))]
    internal sealed class ToggleColorStyle : SelectableColorStyleBase
    {
        private Toggle _toggle;

        // ReSharper disable UnassignedField.Local
        [Required, SerializeField]
        private SelectableStyleSettingsBase _toggleOffStyle;
        
        [Required, SerializeField]
        private SelectableStyleSettingsBase _toggleOnStyle;

        [SerializeField]
        private bool _switchBackground;

        [SerializeField, ShowIf(nameof(_switchBackground), true)]
        private Sprite _onSprite;

        [SerializeField, ShowIf(nameof(_switchBackground), true)]
        private Sprite _offSprite;

        [SerializeField, ShowIf(nameof(_switchBackground), true)]
        private Image _image;

        // ReSharper restore UnassignedField.Local

        protected override SelectableStyleSettingsBase GetCurrentSelectableStyle()
        {
            if (_switchBackground)
            {
                // The sprite swap happens during the style lookup rather than in OnApplyStyle, so
                // it follows every lookup.
                _image.sprite = _toggle.isOn ? _onSprite : _offSprite;
            }
            return !_toggle.isOn ? _toggleOffStyle : _toggleOnStyle;
        }

        protected override void OnRewire()
        {
            base.OnRewire();
            // The listener is removed from the previously found Toggle before one is added to the
            // current one, so repeated rewires keep a single subscription.
            if (!(_toggle is null)) RemoveListener(_toggle);
            _toggle = GetComponent<Toggle>();
            _toggle.onValueChanged.AddListener(TrackToggle);
        }

        private void RemoveListener([NotNull] Toggle toggle)
        {
            toggle.onValueChanged.RemoveListener(TrackToggle);
        }

        private void TrackToggle(bool isOn)
        {
            Invalidate();
        }
    }
}
