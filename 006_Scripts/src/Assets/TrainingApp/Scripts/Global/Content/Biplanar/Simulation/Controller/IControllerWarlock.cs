using System;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    /// <summary>
    /// Commands a system position from outside the device controls, once a frame for as long as it is held.
    /// </summary>
    public interface IControllerWarlock
    {
        event Action<BiplaneSystemPosition> Command;
    }
}
