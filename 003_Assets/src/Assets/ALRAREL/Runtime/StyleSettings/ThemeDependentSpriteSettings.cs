/*
 * Chooses between a light and a dark sprite using the theme in Fundamentals. The choice is made on
 * each read, so a theme change shows up at the next read.
 */
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Theme Dependent Sprite")]
    internal sealed class ThemeDependentSpriteSettings : StyleSettingsBase
    {
        [SerializeField, Required]
        private Sprite _lightSprite;

        [SerializeField, Required]
        private Sprite _darkSprite;

        [NotNull]
        internal Sprite Sprite
        {
            // Any theme other than Light gets the dark sprite.
            get { return Fundamentals.Theme == Theme.Light ? _lightSprite : _darkSprite; }
        }
    }
}
