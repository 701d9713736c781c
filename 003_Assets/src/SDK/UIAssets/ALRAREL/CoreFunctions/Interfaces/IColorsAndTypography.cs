/*
 * Groups the colour and typography lookups behind one interface.
 */
using JetBrains.Annotations;

namespace Zallabex.ALRAREL
{
    public interface IColorsAndTypography
    {
        [NotNull] IColors Colors { get; }
        [NotNull] ITypography Typography { get; }
    }
}
