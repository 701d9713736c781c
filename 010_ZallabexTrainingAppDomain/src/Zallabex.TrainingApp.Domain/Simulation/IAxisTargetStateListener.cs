/*
 * Receives an AxisTargetState update for a device identified by its non-null string key.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    public interface IAxisTargetStateListener
    {
        void UpdateTargetState([NotNull] string device, AxisTargetState state);
    }
}
