/*
 * Supplies the same four hotspot state colours as the support variant, but from the UI palette.
 * Each UIColorAndOpacity entry is resolved against Colors whenever the matching getter runs.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Hotspot (UI)")]
    internal sealed class HotspotUIStyleSettings : HotspotStyleSettingsBase
    {
        /// <summary>
        /// Entries are created inline, so a new asset has something to resolve before it is edited.
        /// </summary>
        [SerializeField]
        private UIColorAndOpacity _idleColor = new UIColorAndOpacity();

        [SerializeField]
        private UIColorAndOpacity _hoverColor = new UIColorAndOpacity();

        [SerializeField]
        private UIColorAndOpacity _onPressColor = new UIColorAndOpacity();

        [SerializeField]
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
