using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Asset repository implementation that delegates requests to an installed repository.
    /// This decorator is used to switch dependent services between different data sources.
    /// </summary>
    public sealed class SectionSpecificAssetRepository : IAssetRepository
    {
        [NotNull]
        private readonly SectionSpecificSourceSelector<IAssetRepository> _sourceSelector;

        public SectionSpecificAssetRepository
        (
            [NotNull] SectionSpecificSourceSelector<IAssetRepository> sourceSelector
        )
        {
            _sourceSelector = sourceSelector ?? throw new ArgumentNullException(nameof(sourceSelector));
        }

        /// <summary>
        /// The source is resolved on every call, so a section change affects the next request
        /// without rebinding dependents.
        /// </summary>
        [NotNull]
        private IAssetRepository CurrentRepository => _sourceSelector.CurrentSource;
        
        /// <summary>
        /// Whatever the selected repository does with bundleName, including null, is passed through
        /// unchanged.
        /// </summary>
        public string GetAbsoluteAssetPath(string bundleName) => CurrentRepository.GetAbsoluteAssetPath(bundleName);
    }
}
