/*
 * Holds a regular and an alternative FontTypeAndOpacity. It turns the one selected by the flag
 * into an IFontStyle, resolved against this asset's Fundamentals.
 */
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Conditional Text")]
    internal sealed class ConditionalTextStyleSettings : StyleSettingsBase
    {
        /// <summary>
        /// Both entries are created inline, so a newly made asset already has an object for
        /// GetStyleSettings to return.
        /// </summary>
        [SerializeField, Required]
        private FontTypeAndOpacity _regularStyle = new FontTypeAndOpacity();

        [SerializeField, Required]
        private FontTypeAndOpacity _alternativeStyle = new FontTypeAndOpacity();

        [NotNull]
        internal IFontStyle GetStyle(bool alternative)
        {
            // The entry is resolved on every call rather than cached.
            return GetStyleSettings(alternative).GetFontStyle(Fundamentals);
        }

        [NotNull]
        private FontTypeAndOpacity GetStyleSettings(bool alternative)
        {
            return alternative ? _alternativeStyle : _regularStyle;
        }
    }
}
