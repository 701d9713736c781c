/*
 * Chooses between two SelectableStyleSettingsBase assets according to _useAlternativeStyle. The
 * chosen asset is handed to SelectableColorStyleBase through GetCurrentSelectableStyle.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using SelectableStyleSettingsBase = Zallabex.ALRAREL.StyleSettings.SelectableStyleSettingsBase;

namespace Zallabex.ALRAREL.StyleComponents
{
    public sealed class ConditionalSelectableColorStyle : SelectableColorStyleBase
    {
        [SerializeField, Required]
        private SelectableStyleSettingsBase _regularStyle;

        [SerializeField, Required]
        private SelectableStyleSettingsBase _alternativeStyle;
        
        [SerializeField]
        private bool _useAlternativeStyle;

        public void UseAlternativeStyle(bool value)
        {
            // The flag is set first, so the Invalidate that follows works from the newly selected
            // asset.
            _useAlternativeStyle = value;
            Invalidate();
        }

        protected override SelectableStyleSettingsBase GetCurrentSelectableStyle()
        {
            return _useAlternativeStyle ? _alternativeStyle : _regularStyle;
        }
    }
}
