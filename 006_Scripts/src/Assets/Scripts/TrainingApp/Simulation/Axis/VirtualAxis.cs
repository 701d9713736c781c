/*
 * Runs the shared axis motion without moving a transform of its own: each position change raises
 * UpdateTransform so that subscribers can apply the value. Speeds are scaled by a serialized unit
 * factor that SetUnitFactor can change at runtime. When a real root object is assigned, its child
 * box colliders are used for collision checks instead of the axis's own children.
 */
using System;
using Zallabex.TrainingApp.Configuration;
using Zallabex.TrainingApp.Domain.Simulation;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Simulation.Axis
{
    /// <summary>
    /// Virtual axis that notifies listeners to apply its position.
    /// </summary>
    public sealed class VirtualAxis : AxisBase<VirtualAxisConfiguration, IVirtualAxis>
    {
        #region Serialized Fields

        /// <summary>
        /// Factor used to convert physical units to relative units.
        /// </summary>
        [FormerlySerializedAs("unitFactor")]
        [SerializeField]
        [Tooltip("Factor used to convert physical units to relative units.")]
        private float _unitFactor = 1f;

        /// <summary>
        /// Actual transformation root for this virtual axis.
        /// </summary>
        [FormerlySerializedAs("realRoot")]
        [SerializeField]
        [Tooltip("Actual transformation root for this virtual axis.")]
        private GameObject _realRoot;

        #endregion

        #region Public Events

        /// <summary>
        /// Raised on every CurrentValue change and on ResetPosition, including the reset in Awake,
        /// so handlers may run before Start.
        /// </summary>
        public event Action UpdateTransform;

        #endregion

        #region Properties

        /// <see cref="_unitFactor"/>
        internal float UnitFactor => _unitFactor;

        #endregion

        #region Internal Methods

        /// <summary>
        /// Affects only later speed conversions; the current position and speed are not rescaled.
        /// </summary>
        internal void SetUnitFactor(float value)
        {
            _unitFactor = value;
        }

        #endregion

        #region Overrides 

        /// <summary>
        /// If this returns no colliders, Awake falls back to colliders found under the tagged
        /// outside objects.
        /// </summary>
        protected override BoxCollider[] GetColliders()
        {
            if (_realRoot != null)
            {
                return _realRoot.GetComponentsInChildren<BoxCollider>();
            }
            
            return base.GetColliders();
        }

        /// <summary>
        /// The factor is set directly instead of derived from a range; for example, 0.5 with
        /// MaximalSpeed 2 gives full speed as 1 relative unit per second.
        /// </summary>
        protected override float GetUnitFactor() => _unitFactor;

        protected override void OnUpdateTransform()
        {
            UpdateTransform?.Invoke();
        } 

        #endregion
    }
}
