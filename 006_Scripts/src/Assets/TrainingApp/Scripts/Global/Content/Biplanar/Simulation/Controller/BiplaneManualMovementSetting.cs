/*
 * Binds the shared manual-movement setting base to BiplaneManualMovement.
 */
namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    [System.Serializable]
    internal sealed class BiplaneManualMovementSetting : ManualMovementSettingBase<BiplaneManualMovement>
    {
    }
}
