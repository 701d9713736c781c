using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents the simulation setup of a substep: default lock states, the devices and controls
    /// it overrides, and an optional system position.
    /// </summary>
    [PublicAPI]
    public sealed class WorkflowSubStepSimulationSetup
    {
        [NotNull]
        private readonly Dictionary<string, WorkflowSimulationControl> _controls;

        [NotNull]
        private readonly Dictionary<string, WorkflowSimulatedDevice> _devices;

        public WorkflowSubStepSimulationSetup(
            LockState defaultAxisLockState,
            LockState defaultControlLockState,
            [ItemNotNull, NotNull] IEnumerable<WorkflowSimulationControl> controls,
            [ItemNotNull, NotNull] IEnumerable<WorkflowSimulatedDevice> devices,
            [CanBeNull] string systemPosition
        )
        {
            DefaultAxisLockState = defaultAxisLockState;
            DefaultControlLockState = defaultControlLockState;
            _controls = controls?.ToDictionary(c => c.Key, StringComparer.OrdinalIgnoreCase) ?? throw new ArgumentNullException(nameof(controls));
            _devices = devices?.ToDictionary(d => d.Key, StringComparer.OrdinalIgnoreCase) ?? throw new ArgumentNullException(nameof(devices));
            SystemPosition = systemPosition;
        }

        /// <summary>
        /// Gets the lock state of the axes the setup does not name.
        /// </summary>
        public LockState DefaultAxisLockState { get; }

        /// <summary>
        /// Gets the lock state of the controls the setup does not name.
        /// </summary>
        public LockState DefaultControlLockState { get; }

        /// <summary>
        /// Gets the system position to move to, if any.
        /// </summary>
        [CanBeNull]
        public string SystemPosition { get; }

        /// <summary>
        /// Gets the lock state of a control: its own if the setup names it, the default otherwise.
        /// </summary>
        public LockState GetControlLockState([NotNull] string key, bool isMlPreview) =>
            _controls.TryGetValue(key, out var control) ? control.LockState : DefaultControlLockState;

        /// <summary>
        /// Gets the overrides of a device, if the setup names it.
        /// </summary>
        [CanBeNull]
        public WorkflowSimulatedDevice GetDevice([NotNull] string key) =>
            _devices.TryGetValue(key, out var device) ? device : null;
    }
}
