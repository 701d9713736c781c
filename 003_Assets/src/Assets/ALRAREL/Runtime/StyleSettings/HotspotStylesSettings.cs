/*
 * Maps each HotspotType to its own HotspotStyleSettingsBase asset. It implements
 * ITypeDependentStylesSettings so that settings can be looked up by type.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Hotspots")]
    internal sealed class HotspotStylesSettings : StyleSettingsBase, ITypeDependentStylesSettings<HotspotType, HotspotStyleSettingsBase>
    {
        [SerializeField, Required]
        private HotspotStyleSettingsBase _information;

        [SerializeField, Required]
        private HotspotStyleSettingsBase _forwardNavigation;

        [SerializeField, Required]
        private HotspotStyleSettingsBase _backwardNavigation;

        /// <summary>
        /// Each of the three known types returns its serialized asset. Any other value throws
        /// ArgumentOutOfRangeException instead of returning null.
        /// </summary>
        public HotspotStyleSettingsBase GetSettings(HotspotType type)
        {
            switch (type)
            {
                case HotspotType.Information:
                    return _information;
                case HotspotType.ForwardNavigation:
                    return _forwardNavigation;
                case HotspotType.BackwardNavigation:
                    return _backwardNavigation;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
