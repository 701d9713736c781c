using Zallabex.ALRAREL.StyleSettings;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    /// <summary>
    /// Selectable Tab Button style. Implements color trackers for the different states of a Button. Allows to configure an optional more button focus indicator.
    /// <br/>
    /// Color and optional more Button tracker can be configured inside the style configuration. This script should be attached to the main GameObject of a Button.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    internal sealed class PDFTabButtonStyle : SelectableColorStyleBase
    {
        // Serialized /////////////////////////////////////

        [Required]
        [SerializeField]
        private SelectableStyleSettingsBase _toggleOffStyle;

        [Required]
        [SerializeField]
        private SelectableStyleSettingsBase _toggleOnStyle;

        [Required]
        [SerializeField]
        private SelectableStyleSettingsBase _toggleDisabled;

        [SerializeField]
        private bool _switchBackground;

        /// <summary>
        /// The sprites and the image are used only when _switchBackground is set. Then _image must
        /// be assigned, or GetCurrentSelectableStyle throws.
        /// </summary>
        [SerializeField, ShowIf("_switchBackground", true)]
        private Sprite _onSprite;

        [SerializeField, ShowIf("_switchBackground", true)]
        private Sprite _offSprite;

        [SerializeField, ShowIf("_switchBackground", true)]
        private Image _image;

        // Fields /////////////////////////////////////////

        private Toggle _toggle;

        /// <summary>
        /// Disabling the Toggle makes GetCurrentSelectableStyle return _toggleDisabled. The alpha
        /// of 0 hides the toggle graphic.
        /// </summary>
        public void HandlePDFButtonDisable() {
            Toggle tog = GetComponent<Toggle>();
            tog.enabled = false;
            tog.graphic.color = new Color(255, 255, 255, 0);
        }

        // Protected //////////////////////////////////////

        protected override SelectableStyleSettingsBase GetCurrentSelectableStyle()
        {
            // The sprite swap runs before the enabled check, so a disabled toggle still shows its
            // on or off sprite.
            if (_switchBackground)
            {
                _image.sprite = _toggle.isOn ? _onSprite : _offSprite;
            }
            // Disabled takes precedence over the on and off states.
            if (_toggle.enabled)
            {
                if (!_toggle.isOn)
                {
                    return _toggleOffStyle;
                }
                else
                {
                    return _toggleOnStyle;
                }
            }
            else
            {
                return _toggleDisabled;
            }
        }

        protected override void OnRewire()
        {
            base.OnRewire();

            // Remove the listener from the previously wired Toggle first, so repeated rewires
            // never stack duplicate TrackToggle calls.
            if (_toggle != null)
            {
                RemoveListener(_toggle);
            }

            _toggle = GetComponent<Toggle>();
            _toggle.onValueChanged.AddListener(TrackToggle);
        }

        // Private ////////////////////////////////////////

        private void RemoveListener([NotNull] Toggle toggle)
        {
            toggle.onValueChanged.RemoveListener(TrackToggle);
        }


        /// <summary>
        /// The new value is ignored. Any change only calls Invalidate, and the current state is
        /// read again from _toggle.
        /// </summary>
        private void TrackToggle(bool isOn)
        {
            Invalidate();
        }
    }
}
