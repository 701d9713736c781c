using System.Collections.Generic;
using System.Linq;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// The target state of all devices together: not reached while a device has not reached its target, reached when a
    /// device has and none has not.
    /// </summary>
    public sealed class AxisTargetStateListener : IAxisTargetStateListener, IAxisTargetStateProvider
    {
        private readonly Dictionary<string, AxisTargetState> _states = new Dictionary<string, AxisTargetState>();

        public AxisTargetState TargetState =>
            _states.Values.Contains(AxisTargetState.NotReached) ? AxisTargetState.NotReached
            : _states.Values.Contains(AxisTargetState.Reached) ? AxisTargetState.Reached : AxisTargetState.NoTarget;

        public void UpdateTargetState(string device, AxisTargetState state) => _states[device] = state;

        internal void Clear() => _states.Clear();
    }
}
