/*
 * Supplies the four hotspot state colours (idle, hover, pressed and disabled) from the support
 * palette. Each getter resolves its SupportColorAndOpacity entry against Colors on every call, and
 * nothing is cached.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Hotspot (Support)")]
    internal sealed class HotspotSupportStyleSettings : HotspotStyleSettingsBase
    {
        /// <summary>
        /// Entries are created inline, so the getters have an object to resolve on a freshly
        /// created asset.
        /// </summary>
        [SerializeField]
        private SupportColorAndOpacity _idleColor = new SupportColorAndOpacity();

        [SerializeField]
        private SupportColorAndOpacity _hoverColor = new SupportColorAndOpacity();

        [SerializeField]
        private SupportColorAndOpacity _onPressColor = new SupportColorAndOpacity();

        [SerializeField]
        private SupportColorAndOpacity _disabledColor = new SupportColorAndOpacity();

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
