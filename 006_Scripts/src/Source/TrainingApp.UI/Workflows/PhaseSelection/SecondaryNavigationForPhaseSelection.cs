/*
 * Rewrites the secondary navigation for the phase screen so it holds a single entry titled after
 * the current workflow.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class SecondaryNavigationForPhaseSelection
    {
        [NotNull] private readonly ICurrentEntityProvider<InstallableWorkflow> _workflowProvider;
        [NotNull] private readonly ISecondaryNavigationService _navigationService;

        public SecondaryNavigationForPhaseSelection(
            [NotNull] ICurrentEntityProvider<InstallableWorkflow> workflowProvider,
            [NotNull] ISecondaryNavigationService navigationService)
        {
            _workflowProvider = workflowProvider ?? throw new ArgumentNullException(nameof(workflowProvider));
            _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
        }

        internal void Update()
        {
            var workflow = _workflowProvider.Current;
            // With no current workflow the existing navigation is left as it was, not cleared.
            if (workflow == null)
            {
                return;
            }

            _navigationService.Clear();
            // The entry's action does nothing, so it serves only as a label.
            _navigationService.AddItem(workflow.Title, () => { });
        }
    }
}
