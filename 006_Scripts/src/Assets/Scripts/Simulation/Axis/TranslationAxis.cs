/*
 * Moves the transform in local space along a straight line from Origin to Origin plus the
 * normalized axis scaled by Range, interpolating linearly by the relative value.
 */
using Zallabex.TrainingApp.Configuration;
using Zallabex.TrainingApp.Domain.Simulation;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation.Axis
{
    /// <summary>
    /// Axis that moves its transform along a configured direction.
    /// </summary>
    public sealed class TranslationAxis : AxisBase<TranslationAxisConfiguration, ITranslationAxis>
    {
        internal float Range => Configuration.Range;

        /// <summary>
        /// Normalizing means only the direction of the configured axis matters, because Range
        /// replaces its length.
        /// </summary>
        private Vector3 NormalizedAxis => Configuration.Axis.normalized;

        private Vector3 Origin => Configuration.Origin;

        protected override void OnUpdateTransform()
        {
            Vector3 localStartPosition = GetLocalStartPosition();
            Vector3 localDir = GetLocalEndPosition() - localStartPosition;
            // Example: Origin (0,0,0), axis (0,2,0), Range 0.5 and value 0.4 give the end
            // (0,0.5,0) and the local position (0,0.2,0).
            Vector3 position = localStartPosition + localDir * CurrentValue;
            transform.localPosition = position;
            axisValue = CurrentValue;
        }

        /// <summary>
        /// Dividing by Range turns configured speeds into relative units per second.
        /// </summary>
        protected override float GetUnitFactor() => 1f / Range;

        private Vector3 GetLocalEndPosition() =>
            GetLocalStartPosition() + (NormalizedAxis * Range);

        private Vector3 GetLocalStartPosition() => Origin;
    }
}
