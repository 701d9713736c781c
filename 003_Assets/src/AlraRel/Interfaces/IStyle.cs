/*
 * Exposes the style fundamentals and an event raised when the style is updated.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.ALRAREL
{
    public interface IStyle
    {
        event Action StyleUpdated;

        [NotNull] IFundamentals Fundamentals { get; }
    }
}
