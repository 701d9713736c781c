/*
 * Exposes a text style through CurrentStyle, while subclasses build it in GetCurrentStyle, which
 * must not return null.
 */
using JetBrains.Annotations;

namespace Zallabex.ALRAREL.StyleSettings
{
    internal abstract class TextStyleSettingsBase : StyleSettingsBase
    {
        [NotNull]
        protected abstract IFontStyle GetCurrentStyle();

        [NotNull]
        internal IFontStyle CurrentStyle
        {
            get { return GetCurrentStyle(); }
        }
    }
}
