/*
 * Serializable base for axis configurations, holding the settings every axis shares and exposing
 * them read-only through IVirtualAxis. SetupBaseFrom overwrites all of them at once from another
 * axis and then raises Changed.
 */
using System;
using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Configuration
{
    /// <summary>
    /// Settings an axis shares whatever it moves; changed as a whole by <see cref="SetupBaseFrom"/>.
    /// </summary>
    [Serializable]
    public abstract class AxisConfigurationBase : IVirtualAxis
    {
        [SerializeField]
        [Tooltip("Key of the axis in the device axis setup.")]
        private string _key = string.Empty;

        [SerializeField]
        private float _homePosition;

        [SerializeField]
        private float _startPosition;

        /// <summary>
        /// Speed, acceleration and deceleration default to 1 for new instances, while the positions
        /// default to 0.
        /// </summary>
        [SerializeField]
        private float _maximalSpeed = 1f;

        [SerializeField]
        private float _acceleration = 1f;

        [SerializeField]
        private float _deceleration = 1f;

        [SerializeField]
        private bool _loop;

        [SerializeField]
        private LockState _lockState;

        /// <summary>
        /// The target is a private field without SerializeField, so Unity does not store it; it
        /// stays null after loading until SetupBaseFrom copies one in.
        /// </summary>
        [CanBeNull]
        private AxisTarget _target;

        /// <summary>
        /// Raised when the settings were set up anew.
        /// </summary>
        public event Action Changed;

        public float Acceleration => _acceleration;

        public float Deceleration => _deceleration;

        public float HomePosition => _homePosition;

        public string Key => _key;

        public LockState LockState => _lockState;

        public bool Loop => _loop;

        public float MaximalSpeed => _maximalSpeed;

        public float StartPosition => _startPosition;

        public AxisTarget Target => _target;

        protected void SetupBaseFrom([NotNull] IVirtualAxis axis)
        {
            _key = axis.Key;
            _homePosition = axis.HomePosition;
            _startPosition = axis.StartPosition;
            _maximalSpeed = axis.MaximalSpeed;
            _acceleration = axis.Acceleration;
            _deceleration = axis.Deceleration;
            _loop = axis.Loop;
            _lockState = axis.LockState;
            _target = axis.Target;
            // Changed is raised only after every field is copied, so listeners never see a
            // half-updated axis. A null axis fails at the first read.
            Changed?.Invoke();
        }
    }
}
