/*
 * Holds the current theme and raises an event when the theme changes.
 */
using System;

namespace Zallabex.ALRAREL
{
    public interface IThemeProvider
    {
        event Action ThemeChanged;

        Theme Theme { get; set; }
    }
}
