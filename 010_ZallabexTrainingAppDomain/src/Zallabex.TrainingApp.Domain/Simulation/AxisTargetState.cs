/*
 * Three target states of an axis; NoTarget comes first, so it is the default zero value.
 */
namespace Zallabex.TrainingApp.Domain.Simulation
{
    public enum AxisTargetState
    {
        NoTarget,
        NotReached,
        Reached
    }
}
