/*
 * An axis with only the shared settings and no geometry; every argument, including the null
 * default target, goes to the base type unchanged.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <inheritdoc cref="IVirtualAxis" />
    public sealed class VirtualAxis : CommonAxisBase
    {
        public VirtualAxis([NotNull] string key, float homePosition, float maximalSpeed, float acceleration,
                           float deceleration, bool loop, LockState lockState, [CanBeNull] AxisTarget target = null)
            : base(key, homePosition, maximalSpeed, acceleration, deceleration, loop, lockState, target)
        {
        }
    }
}
