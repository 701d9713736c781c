/*
 * Implements the biplane system-controller interface by forwarding each call to an Icono
 * controller while keeping page navigation in step. Selecting a position opens that position's
 * page, and exiting automated sequence mode closes the current page.
 */
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Simulation.Display;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation
{
    internal class DisplaySelector : ISystemController<BiplaneSystemPosition>
    {
        private readonly IconoSystemControllerBase _controller;
        private readonly PageNavigation _pages;

        internal DisplaySelector(IconoSystemControllerBase controller, PageNavigation pages)
        {
            _controller = controller;
            _pages = pages;
        }

        public void SelectSystemPosition(BiplaneSystemPosition position)
        {
            _controller.SelectSystemPosition(position);
            _pages.OpenPage(position);

            // The lock is applied after the position is selected and its page opened, so every
            // manual selection leaves automated menu switching locked.
            _controller.LockAutomatedMenuSwitching();
        }

        public void ExitAutomatedSequenceMode()
        {
            _controller.ExitAutomatedSequenceMode();
            _pages.CloseCurrentPage();
        }
    }
}
