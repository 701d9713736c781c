/*
 * Shared fade duration of 0.25. Because it is const, the value is copied into each use at compile
 * time.
 */
namespace Zallabex.TrainingApp.UI
{
    internal static class Timings
    {
        internal const float FadeDuration = 0.25f;
    }
}
