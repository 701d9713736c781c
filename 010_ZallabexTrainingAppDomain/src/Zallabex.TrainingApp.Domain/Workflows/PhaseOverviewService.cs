/*
 * Combines phase selection, the current phase and an information request in one object. Selection
 * goes to the wrapped selector, and the current phase and its change event come from the wrapped
 * provider. Only the information request event belongs to this class itself.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="IWorkflowInformationRequestService" />
    [UsedImplicitly]
    public sealed class PhaseOverviewService : IWorkflowInformationRequestService, IEntitySelector<WorkflowPhase>, ICurrentEntityProvider<WorkflowPhase>
    {
        [NotNull] private readonly IEntitySelector<WorkflowPhase> _selector;
        [NotNull] private readonly ICurrentEntityProvider<WorkflowPhase> _provider;

        /// <inheritdoc />
        public PhaseOverviewService([NotNull] IEntitySelector<WorkflowPhase> selector,
                                    [NotNull] ICurrentEntityProvider<WorkflowPhase> provider)
        {
            _selector = selector;
            _provider = provider;
        }

        /// <inheritdoc />
        public event Action<WorkflowPhase> Changed
        {
            // Handlers are attached directly to the provider's event, so the provider calls them
            // and they stay attached there.
            add => _provider.Changed += value;
            remove => _provider.Changed -= value;
        }

        /// <inheritdoc />
        public event Action InformationRequested;

        /// <inheritdoc />
        public WorkflowPhase Current => _provider.Current;

        /// <inheritdoc />
        public void Select(WorkflowPhase entity)
        {
            _selector.Select(entity);
        }

        /// <inheritdoc />
        public void RequestInformation()
        {
            InformationRequested?.Invoke();
        }
    }
}
