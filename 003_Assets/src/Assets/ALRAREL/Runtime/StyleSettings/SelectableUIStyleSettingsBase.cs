/*
 * Implements the four selectable state colours from the UI palette, with one UIColorAndOpacity per
 * state resolved through Colors on each read. Being abstract, it lets concrete assets such as the
 * plain selectable and slider settings share these colours and add their own fields.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    internal abstract class SelectableUIStyleSettingsBase : SelectableStyleSettingsBase
    {
        /// <summary>
        /// Entries start as new instances, so a newly created asset has an entry for each getter to
        /// resolve.
        /// </summary>
        [SerializeField, Tooltip("Color definition for the idle state.")]
        private UIColorAndOpacity _idleColor = new UIColorAndOpacity();

        [SerializeField, Tooltip("Color definition for the hover state.")]
        private UIColorAndOpacity _hoverColor = new UIColorAndOpacity();

        [SerializeField, Tooltip("Color definition for the pressed state.")]
        private UIColorAndOpacity _onPressColor = new UIColorAndOpacity();

        [SerializeField, Tooltip("Color definition for the disabled state.")]
        private UIColorAndOpacity _disabledColor = new UIColorAndOpacity();

        protected override Color GetDisabledColor()
        {
            return _disabledColor.GetColor(Colors);
        }

        protected override Color GetHoverColor()
        {
            return _hoverColor.GetColor(Colors);
        }

        protected override Color GetIdleColor()
        {
            return _idleColor.GetColor(Colors);
        }

        protected override Color GetOnPressColor()
        {
            return _onPressColor.GetColor(Colors);
        }
    }
}
