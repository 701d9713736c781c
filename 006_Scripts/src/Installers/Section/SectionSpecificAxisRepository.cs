using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Axis repository implementation that delegates requests to an installed repository.
    /// This decorator is used to switch dependent services between different data sources.
    /// </summary>
    public sealed class SectionSpecificAxisRepository : IAxisRepository
    {
        [NotNull]
        private readonly SectionSpecificSourceSelector<IAxisRepository> _sourceSelector;

        public SectionSpecificAxisRepository
        (
            [NotNull] SectionSpecificSourceSelector<IAxisRepository> sourceSelector
        )
        {
            _sourceSelector = sourceSelector ?? throw new ArgumentNullException(nameof(sourceSelector));
        }

        /// <summary>
        /// The source is read on every call, so each request goes to the repository of the section
        /// that is current at that moment.
        /// </summary>
        [NotNull]
        private IAxisRepository CurrentRepository => _sourceSelector.CurrentSource;

        /// <summary>
        /// An observable that was already returned stays bound to the repository it came from.
        /// </summary>
        public IObservable<IDeviceAxisSetup> GetDeviceAxisSetup(string device) => CurrentRepository.GetDeviceAxisSetup(device);
    }
}
