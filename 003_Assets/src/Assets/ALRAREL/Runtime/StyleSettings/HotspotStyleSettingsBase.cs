/*
 * Adds a glyph sprite and a spin angle in degrees to the selectable state colours. The four colour
 * getters are left to the UI-palette and support-palette subclasses.
 */
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Hotspot")]
    internal abstract class HotspotStyleSettingsBase : SelectableStyleSettingsBase
    {
        [SerializeField, Required, Tooltip("Hotspot glyph sprite to be used.")]
        private Sprite _glyph;
        
        [SerializeField, Tooltip("Spin rotation (degree) to be applied to the glyph.")]
        private float _spin;

        /// <summary>
        /// The NotNull promise depends on the Required field being assigned in the asset; the
        /// getter itself does not check it.
        /// </summary>
        [NotNull]
        internal Sprite Glyph
        {
            get { return _glyph; }
        }

        internal float Spin
        {
            get { return _spin; }
        }
    }
}
