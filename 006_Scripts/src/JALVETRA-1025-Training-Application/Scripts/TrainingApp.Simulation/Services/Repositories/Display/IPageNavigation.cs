/*
 * Defines pages that can be switched on and off, marked as overlays and matched against a
 * BiplaneSystemPosition. A navigator registers, opens and closes these pages, and RegisterPage and
 * OpenPage each need a non-null page.
 */
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Simulation.Display
{
    public interface IPage
    {
        bool IsOverlay { get; }
        void SetActive(bool active);
        bool MatchesPosition(BiplaneSystemPosition position);
    }

    internal interface IPageNavigation
    {
        void CloseCurrentPage();
        void OpenPage([NotNull] IPage page);
        void RegisterPage([NotNull] IPage page);
    }
}
