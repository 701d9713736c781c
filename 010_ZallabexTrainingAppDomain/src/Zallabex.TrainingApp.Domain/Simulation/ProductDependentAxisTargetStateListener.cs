using System;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain.Equipment;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// The devices' target states of the current product's simulation: a change of the product forgets the states the
    /// devices of the former one reported.
    /// </summary>
    public sealed class ProductDependentAxisTargetStateListener : IAxisTargetStateListener, IAxisTargetStateProvider
    {
        [NotNull] private readonly AxisTargetStateListener _listener;

        public ProductDependentAxisTargetStateListener([NotNull] AxisTargetStateListener listener,
                                                       [NotNull] ICurrentEntityProvider<InstallableProduct> products)
        {
            _listener = listener ?? throw new ArgumentNullException(nameof(listener));
            products.Changed += _ => listener.Clear();
        }

        public AxisTargetState TargetState => _listener.TargetState;

        public void UpdateTargetState(string device, AxisTargetState state) => _listener.UpdateTargetState(device, state);
    }
}
