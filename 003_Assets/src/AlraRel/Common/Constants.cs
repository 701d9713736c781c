/*
 * Holds the shared menu path prefixes, with the style settings path nested under the UI path.
 */
namespace Zallabex.ALRAREL
{
    internal static class Constants
    {
        internal const string StyleMenuNamePrefix = "Siemens Zallabex/UI/";
        internal const string StyleSettingsMenuNamePrefix = "Siemens Zallabex/UI/Style Settings/";
    }
}
