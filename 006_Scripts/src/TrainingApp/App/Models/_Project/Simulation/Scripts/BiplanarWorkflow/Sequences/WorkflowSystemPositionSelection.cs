/*
 * Drives the system controller from the current workflow sub-step setup. On construction and on
 * each Changed event, the setup's SystemPosition string is parsed into a BiplaneSystemPosition and
 * selected. When the setup or string is null, or the name fails to parse, the controller exits
 * automated sequence mode instead. Dispose detaches the handler.
 */
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
  internal class WorkflowSystemPositionSelection : IDisposable
  {
    readonly ISystemController<BiplaneSystemPosition> _controller;
    readonly ICurrentEntityProvider<WorkflowSubStepSimulationSetup> _setupProvider;

    internal WorkflowSystemPositionSelection(
        ICurrentEntityProvider<WorkflowSubStepSimulationSetup> setupProvider,
        ISystemController<BiplaneSystemPosition> controller)
    {
      _controller = controller;
      _setupProvider = setupProvider;

      _setupProvider.Changed += HandleSetupChange;
      // Applies the setup that is already current at construction, since Changed covers only later
      // ones.
      HandleSetupChange(_setupProvider.Current);
    }

    void HandleSetupChange([CanBeNull] WorkflowSubStepSimulationSetup setup)
    {
      var position = GetSystemPositionFrom(setup?.SystemPosition);

      if (position != null)
      {
        _controller.SelectSystemPosition(position.Value);
      }
      else
      {
        _controller.ExitAutomatedSequenceMode();
      }
    }

    BiplaneSystemPosition? GetSystemPositionFrom(string position)
    {
      return position != null && Enum.TryParse(position, out BiplaneSystemPosition value)
          ? value
          : (BiplaneSystemPosition?)null;
    }

    public void Dispose()
    {
      _setupProvider.Changed -= HandleSetupChange;
    }
  }
}
