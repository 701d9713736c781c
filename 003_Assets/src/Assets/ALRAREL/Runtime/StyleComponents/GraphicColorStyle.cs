/*
 * Colours the attached Graphic from one ColorAndOpacitySettingsBase asset. That asset is both the
 * style reported to the base class and the source of the colour.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using ColorAndOpacitySettingsBase = Zallabex.ALRAREL.StyleSettings.ColorAndOpacitySettingsBase;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(UnityEngine.UI.Graphic))]
    internal sealed class GraphicColorStyle : GraphicColorStyleBase
    {
        [SerializeField, Required, InlineEditor]
        private ColorAndOpacitySettingsBase _style;

        protected override IStyle GetCurrentStyle()
        {
            return _style;
        }

        protected override Color GetColor()
        {
            return _style.Color;
        }
    }
}
