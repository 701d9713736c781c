/*
 * Describes a resolved font style. It carries both the legacy Unity Text font and style and the
 * TextMesh Pro font asset and style, plus colour, line height, size, opacity and type.
 */
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using FontStyle = UnityEngine.FontStyle;

namespace Zallabex.ALRAREL
{
    public interface IFontStyle
    {
        Color Color { get; }
        [NotNull] Font Font { get; }
        int LineHeight { get; }
        FontOpacity Opacity { get; }
        int Size { get; }
        FontStyle Style { get; }
        [NotNull]TMP_FontAsset TextMeshProFont { get; }
        FontStyles TextMeshProStyle { get; }
        FontType Type { get; }
    }
}
