using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents a simulated device that is involved in simulation step.
    /// </summary>
    [PublicAPI]
    public sealed class WorkflowSimulatedDevice
    {
        /// <summary>
        /// Dictionary of axis overrides.
        /// </summary>
        [NotNull]
        private readonly Dictionary<string, WorkflowSimulationAxisOverride> _axes;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSimulatedDevice" /> class.
        /// </summary>
        /// <param name="key">Device key.</param>
        /// <param name="defaultLockState">Default lock state od the device.</param>
        /// <param name="axes">Axis overrides.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="key"/> or <paramref name="axes"/> is <see langword="null" />.</exception>
        public WorkflowSimulatedDevice(
            [NotNull] string key,
            LockState defaultLockState,
            [ItemNotNull, NotNull] IEnumerable<WorkflowSimulationAxisOverride> axes
        )
        {
            // axes is checked first because it is enumerated immediately. A null key is only
            // reported once axes has passed.
            if(axes==null)
                throw new ArgumentNullException(nameof(axes));
            // Snapshot of the sequence at construction. Duplicate axis keys throw
            // ArgumentException, and a null axis key throws ArgumentNullException. Keys compare
            // ordinally and case-sensitively.
            _axes = axes.ToDictionary(a => a.Key, a => a); 
            DefaultLockState = defaultLockState;
            Key = key??throw new ArgumentNullException(nameof(key));
        }

        /// <summary>
        /// Gets a default lock state of the simulated device.
        /// </summary>
        public LockState DefaultLockState { get; }

        /// <summary>
        /// Gets a unique identifier of the simulated device.
        /// </summary>
        [NotNull]
        public string Key { get; }

        /// <summary>
        /// Get an axis override based on its key.
        /// </summary>
        /// <param name="axisKey">Axis key.</param>
        /// <returns>Axis override.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="axisKey"/> is <see langword="null" />.</exception>
        [CanBeNull]
        public WorkflowSimulationAxisOverride GetAxisOverride([NotNull] string axisKey)
        {
            // An unknown key gives null rather than throwing. A null axisKey makes TryGetValue
            // throw ArgumentNullException.
            return !_axes.TryGetValue(axisKey, out var over) ? null : over;
        }
        
    }
}
