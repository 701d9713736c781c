/*
 * Each HoldingHotspot call reads the current sub-step's simulation setup and parses its
 * SystemPosition text as a BiplaneSystemPosition. When that succeeds, it raises Command with the
 * position, so a listener gets one command per hold call.
 */
using System;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    /// <summary>
    /// A foot pedal shown as a workflow hotspot: holding it commands the system position of the current sub-step.
    /// </summary>
    public sealed class FakeFootPedalController : IHotspotHoldReceiver, IControllerWarlock
    {
        [NotNull] private readonly ICurrentEntityProvider<WorkflowSubStepSimulationSetup> _setupProvider;

        public FakeFootPedalController([NotNull] ICurrentEntityProvider<WorkflowSubStepSimulationSetup> setupProvider)
        {
            _setupProvider = setupProvider ?? throw new ArgumentNullException(nameof(setupProvider));
        }

        public event Action<BiplaneSystemPosition> Command;

        public void HoldingHotspot(WorkflowHotspotBase hotspot)
        {
            // No current setup, a null SystemPosition, or text naming no member all make TryParse
            // return false, and then nothing is raised; this overload matches names
            // case-sensitively.
            if (Enum.TryParse(_setupProvider.Current?.SystemPosition, out BiplaneSystemPosition position))
            {
                Command?.Invoke(position);
            }
        }
    }
}
