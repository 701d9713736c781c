/*
 * Names the positions the table can be driven to. Values count from 0, so RecenterHeight is both
 * the first member and the default.
 */
namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    public enum IconoTableDevicePosition
    {
        RecenterHeight,
        PatientTransfer,
        RecenterSagittalPosition,
        RecenterTransversalPosition,
        MoveOut
    }
}
