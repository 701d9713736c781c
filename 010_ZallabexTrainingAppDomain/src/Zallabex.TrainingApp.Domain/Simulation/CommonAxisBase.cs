/*
 * Holds the motion settings shared by every kind of axis and resolves the start position. Until
 * code in the same assembly sets the start position, it reads back as the home position.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// Axis settings as loaded or overridden; the start position is the home position unless set.
    /// </summary>
    public abstract class CommonAxisBase : IVirtualAxis
    {
        /// <summary>
        /// Null means no start position has been set. For example, with home 0.5 and nothing set,
        /// StartPosition reads 0.5; after it is set to 0.2, it reads 0.2.
        /// </summary>
        private float? _startPosition;

        protected CommonAxisBase([NotNull] string key, float homePosition, float maximalSpeed, float acceleration,
                                 float deceleration, bool loop, LockState lockState, [CanBeNull] AxisTarget target)
        {
            Key = key ?? throw new ArgumentNullException(nameof(key));
            HomePosition = homePosition;
            MaximalSpeed = maximalSpeed;
            Acceleration = acceleration;
            Deceleration = deceleration;
            Loop = loop;
            LockState = lockState;
            Target = target;
        }

        /// <inheritdoc />
        public float Acceleration { get; }

        /// <inheritdoc />
        public float Deceleration { get; }

        /// <inheritdoc />
        public float HomePosition { get; }

        /// <inheritdoc />
        public string Key { get; }

        /// <inheritdoc />
        public LockState LockState { get; }

        /// <inheritdoc />
        public bool Loop { get; }

        /// <inheritdoc />
        public float MaximalSpeed { get; }

        /// <inheritdoc />
        public float StartPosition
        {
            get => _startPosition ?? HomePosition;
            // Only code in this assembly can set it, and there is no way here to go back to the
            // home fallback once it is set.
            internal set => _startPosition = value;
        }

        /// <inheritdoc />
        public AxisTarget Target { get; }
    }
}
