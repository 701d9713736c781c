using System;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    /// <inheritdoc cref="IconoSystemControllerBase"/>
    [Serializable]
    internal sealed class FloorManualMovementSetting : ManualMovementSettingBase<FloorManualMovement>
    {
    }
}
