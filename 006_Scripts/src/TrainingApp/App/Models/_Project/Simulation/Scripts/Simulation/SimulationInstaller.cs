/*
 * Registers the simulation's Zenject bindings. One of two serialized controllers is picked by the
 * injected configuration's table type and given only to DisplaySelector, which serves as the
 * position controller. WorkflowSystemPositionSelection is created eagerly so it follows the
 * workflow setup from the start.
 */
using Zallabex.TrainingApp.Content.Biplanar.Simulation;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.Simulation.Display;
using System;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.Simulation
{
  public class SimulationInstaller : MonoInstaller
  {
    [Inject]
    CurrentDeviceConfiguration currentDeviceConfiguration;

    [SerializeField]
    IconoSystemControllerBase _siemens_controller;

    [SerializeField]
    IconoSystemControllerBase _magnus_controller;

    IconoSystemControllerBase _controller;
    public override void InstallBindings()
    {
      // The first serialized controller is the fallback when the configuration is missing or its
      // table type matches neither string.
      _controller = _siemens_controller;

      if (currentDeviceConfiguration != null)
      {
        if (currentDeviceConfiguration.currentTableType == "siemens")
            _controller = _siemens_controller;

        if (currentDeviceConfiguration.currentTableType == "magnus")
             _controller = _magnus_controller;
      }
      Container.Bind<WorkflowSystemPositionSelection>().AsSingle().NonLazy();

      Container.Bind<IconoSystemControllerBase>().FromInstance(_controller).WhenInjectedInto<DisplaySelector>();
      Container.Bind<ISystemController<BiplaneSystemPosition>>().To<DisplaySelector>().AsSingle();

      Container.Bind<PageNavigation>().FromComponentInHierarchy().AsSingle();

      // FromResolve reuses the single WorkflowSystemPositionSelection, so container disposal
      // reaches that same instance.
      Container.Bind<IDisposable>().To<WorkflowSystemPositionSelection>().FromResolve();
    }
  }
}
