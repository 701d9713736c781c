/*
 * A button style asset that adds a background sprite to the selectable style settings; Background
 * is null when no sprite is assigned.
 */
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Button")]
    internal sealed class ButtonStyleSettings : SelectableUIStyleSettingsBase
    {
        [SerializeField, Required, Tooltip("Background sprite of the button.")]
        private Sprite _background;

        [CanBeNull]
        internal Sprite Background
        {
            get { return _background; }
        }
    }
}
