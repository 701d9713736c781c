/*
 * Serializable rotation-axis configuration with a float origin and a default range of 180. Its
 * explicit Clone returns a memberwise shallow copy.
 */
using System;
using Zallabex.Common;
using Zallabex.TrainingApp.Domain.Simulation;

namespace Zallabex.TrainingApp.Configuration
{
    [Serializable]
    public sealed class RotationAxisConfiguration
        : TransformationAxisConfigurationBase<IRotationAxis, float>, IRotationAxis,
            IShallowCloneable<RotationAxisConfiguration>
    {
        public RotationAxisConfiguration()
            : base(range: 180)
        {
        }

        RotationAxisConfiguration IShallowCloneable<RotationAxisConfiguration>.Clone() =>
            (RotationAxisConfiguration)MemberwiseClone();
    }
}
