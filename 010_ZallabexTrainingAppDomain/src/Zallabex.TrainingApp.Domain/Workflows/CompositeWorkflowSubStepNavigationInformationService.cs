/*
 * Merges several navigation sources into one. Going back or forward is allowed only when every
 * source allows it, and the end counts as reached once any source reports it. A change event from
 * any source is re-raised as this service's own event. With no sources, both directions are
 * allowed and the end is never reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="IWorkflowSubStepNavigationInformationService" />
    public sealed class CompositeWorkflowSubStepNavigationInformationService : IWorkflowSubStepNavigationInformationService
    {
        /// <inheritdoc />
        public event Action CanNavigateChanged;

        [NotNull] [ItemNotNull]
        private readonly IWorkflowSubStepNavigationInformationService[] _services;

        /// <inheritdoc />
        public CompositeWorkflowSubStepNavigationInformationService(
            [NotNull] [ItemNotNull] IEnumerable<IWorkflowSubStepNavigationInformationService> services)
        {
            if (services == null)
            {
                throw new ArgumentNullException(nameof(services));
            }

            // Copied to an array so the sequence is enumerated once and the set of sources stays
            // fixed after construction.
            _services = services.ToArray();
            foreach (var service in _services)
            {
                service.CanNavigateChanged += HandleNavigationChange;
            }
        }

        /// <inheritdoc />
        public bool CanNavigateBack => _services.All(s => s.CanNavigateBack);

        /// <inheritdoc />
        public bool CanNavigateForward => _services.All(s => s.CanNavigateForward);

        /// <inheritdoc />
        public bool IsAtEnd => _services.Any(s => s.IsAtEnd);

        private void HandleNavigationChange() => CanNavigateChanged?.Invoke();
    }
}
