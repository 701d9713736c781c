/*
 * Serialized font type and opacity that resolve, together as one FontSettings, to a font style of
 * the given fundamentals' typography.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [Serializable]
    internal sealed class FontTypeAndOpacity
    {
        [SerializeField]
        private FontType _type;

        [SerializeField]
        private FontOpacity _opacity = FontOpacity.Primary;

        [NotNull]
        internal IFontStyle GetFontStyle([NotNull] IFundamentals fundamentals)
        {
            return fundamentals.Typography.GetFontStyle(new FontSettings(_type, _opacity));
        }
    }
}
