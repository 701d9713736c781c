/*
 * Binds the shared manual-movement setting base to CeilingManualMovement.
 */
namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    [System.Serializable]
    internal sealed class CeilingManualMovementSetting : ManualMovementSettingBase<CeilingManualMovement>
    {
    }
}
