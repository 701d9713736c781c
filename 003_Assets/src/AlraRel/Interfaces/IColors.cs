/*
 * Resolves palette enums to colours, and opacity levels to alpha values, with one lookup method
 * per palette.
 */
using UnityEngine;

namespace Zallabex.ALRAREL
{
    public interface IColors
    {
        float GetAlpha(Opacity opacity);
        Color GetBaseColor(BaseColor color);
        Color GetFunctionalColor(FunctionalColor color);
        Color GetSupportColor(SupportColor color);
        Color GetUIColor(UIColor color);
    }
}
