/*
 * Configuration for plain virtual axes that adds no settings. OnSetupFrom copies nothing, so
 * SetupFrom applies only the base setup, and the public Clone returns a shallow copy.
 */
using System;
using Zallabex.Common;
using Zallabex.TrainingApp.Domain.Simulation;

namespace Zallabex.TrainingApp.Configuration
{
    [Serializable]
    public sealed class VirtualAxisConfiguration : AxisConfigurationBase<IVirtualAxis>, IShallowCloneable<VirtualAxisConfiguration>
    {
        public VirtualAxisConfiguration Clone()
        {
            return (VirtualAxisConfiguration)MemberwiseClone();
        }

        protected override void OnSetupFrom(IVirtualAxis axis)
        {
        }
    }
}
