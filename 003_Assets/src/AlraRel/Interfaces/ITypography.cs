/*
 * Looks up font colours by opacity and complete font styles by font settings.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.ALRAREL
{
    public interface ITypography
    {
        Color GetFontColor(FontOpacity opacity);
        [NotNull] IFontStyle GetFontStyle(FontSettings settings);
    }
}
