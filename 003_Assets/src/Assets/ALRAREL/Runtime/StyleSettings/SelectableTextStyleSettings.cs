/*
 * Derives selectable-state colours for text from font opacity levels rather than from palette
 * entries. Each state stores a FontOpacity and converts it through Typography.GetFontColor when
 * read. By default idle is Secondary, hover and pressed are Primary, and disabled is Disabled.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Selectable Text")]
    public sealed class SelectableTextStyleSettings : SelectableStyleSettingsBase
    {
        /// <summary>
        /// The idle state defaults to a lower opacity than hover and pressed, so text brightens on
        /// interaction unless the asset is changed.
        /// </summary>
        [SerializeField]
        private FontOpacity _idleOpacity = FontOpacity.Secondary;

        [SerializeField]
        private FontOpacity _hoverOpacity = FontOpacity.Primary;

        [SerializeField]
        private FontOpacity _onPressOpacity = FontOpacity.Primary;

        [SerializeField]
        private FontOpacity _disabledOpacity = FontOpacity.Disabled;

        protected override Color GetDisabledColor()
        {
            return Typography.GetFontColor(_disabledOpacity);
        }

        protected override Color GetHoverColor()
        {
            return Typography.GetFontColor(_hoverOpacity);
        }

        protected override Color GetIdleColor()
        {
            return Typography.GetFontColor(_idleOpacity);
        }

        protected override Color GetOnPressColor()
        {
            return Typography.GetFontColor(_onPressOpacity);
        }
    }
}
