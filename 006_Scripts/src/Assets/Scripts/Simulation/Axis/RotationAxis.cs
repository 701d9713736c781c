/*
 * Turns the relative axis value into a local rotation by scaling Range, adding Origin and applying
 * the result as an angle about the configured axis vector.
 */
using Zallabex.TrainingApp.Configuration;
using Zallabex.TrainingApp.Domain.Simulation;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation.Axis
{
    /// <summary>
    /// Axis that rotates its transform around a configured axis.
    /// </summary>
    public sealed class RotationAxis : AxisBase<RotationAxisConfiguration, IRotationAxis>
    {
        #region Unity Methods

        internal float Origin => Configuration.Origin;

        internal float Range => Configuration.Range;

        private Vector3 Axis => Configuration.Axis;

        /// <summary>
        /// A full 0-to-1 sweep spans Range, so 1/Range converts configured speeds into relative
        /// units per second.
        /// </summary>
        protected override float GetUnitFactor() => 1f / Range;

        protected override void OnUpdateTransform()
        {
            // Example: value 0.25, Range 180 and Origin 10 give a rotation of 55 degrees about
            // Axis.
            float effectiveAngle = CurrentValue * Range + Origin;
            transform.localRotation = Quaternion.AngleAxis(effectiveAngle, Axis);
            axisValue = CurrentValue;
        }

        #endregion
    }
}
