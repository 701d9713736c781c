/*
 * Base for style assets that expose a colour, which subclasses compute in GetColor on each read.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    public abstract class ColorAndOpacitySettingsBase : StyleSettingsBase
    {
        protected abstract Color GetColor();

        internal Color Color
        {
            get { return GetColor(); }
        }
    }
}
