/*
 * Menu-creatable concrete form of SelectableUIStyleSettingsBase that adds nothing of its own.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Selectable (UI)")]
    internal sealed class SelectableUIStyleSettings : SelectableUIStyleSettingsBase
    {
    }
}
