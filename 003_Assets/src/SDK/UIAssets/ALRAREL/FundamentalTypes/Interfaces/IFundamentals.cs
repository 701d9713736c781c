/*
 * Combines colour, typography and theme access with an integer scale.
 */
namespace Zallabex.ALRAREL
{
    public interface IFundamentals : IColorsAndTypography, IThemeProvider
    {
        int Scale { get; }
    }
}
