/*
 * Typed setup layer. SetupFrom throws ArgumentNullException for a null axis, then lets the
 * subclass copy its own fields before SetupBaseFrom applies the shared ones.
 */
using System;
using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Configuration
{
    public abstract class AxisConfigurationBase<T> : AxisConfigurationBase
        where T : IVirtualAxis
    {
        protected abstract void OnSetupFrom([NotNull] T axis);

        internal void SetupFrom([NotNull] T axis)
        {
            if (axis == null) throw new ArgumentNullException(nameof(axis));

            OnSetupFrom(axis);
            SetupBaseFrom(axis);
        }
    }
}
