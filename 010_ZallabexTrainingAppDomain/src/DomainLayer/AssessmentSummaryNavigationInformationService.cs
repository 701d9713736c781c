using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
  /// <inheritdoc />
  public sealed class AssessmentSummaryNavigationInformationService : IWorkflowSubStepNavigationInformationService
  {
    /// <summary>
    /// IsAtEnd and CanNavigateToSummary split the wrapped end state by workflow state. During an
    /// assessment the end counts as summary, not as end, so at most one of them is true.
    /// </summary>
    [NotNull]
    private readonly IWorkflowSubStepNavigationInformationService _informationService;
    [NotNull]
    private readonly IWorkflowStatusService _statusService;

    /// <summary>
    /// Initializes a new instance of the <see cref="AssessmentSummaryNavigationInformationService"/> class with the given parameters
    /// </summary>
    /// <param name="informationService">The <see cref="IWorkflowSubStepNavigationInformationService"/> which provides information when the last step was reached</param>
    /// <param name="statusService">The <see cref="IWorkflowStatusService"/> used to check if the assessment was started</param>
    public AssessmentSummaryNavigationInformationService(
        [NotNull] IWorkflowSubStepNavigationInformationService informationService,
        [NotNull] IWorkflowStatusService statusService)
    {
      _informationService = informationService ?? throw new ArgumentNullException(nameof(informationService));
      _statusService = statusService ?? throw new ArgumentNullException(nameof(statusService));
    }

    /// <inheritdoc />
    public event Action CanNavigateChanged
    {
      // Subscriptions are forwarded, so the event fires only when the wrapped service raises it; a
      // change of workflow state alone does not raise it.
      add { _informationService.CanNavigateChanged += value; }
      remove { _informationService.CanNavigateChanged -= value; }
    }

    /// <inheritdoc />
    public bool CanNavigateBack => _informationService.CanNavigateBack;

    /// <inheritdoc />
    public bool CanNavigateForward => _informationService.CanNavigateForward;

    /// <inheritdoc />
    public bool IsAtEnd => _informationService.IsAtEnd && _statusService.CurrentState != WorkflowState.Assessment;

    /// <summary>
    /// Checks if the user can navigate to the summary page
    /// </summary>
    /// <returns> A boolean value "True" if you can navigate to the summary page</returns>
    internal bool CanNavigateToSummary => _informationService.IsAtEnd && _statusService.CurrentState == WorkflowState.Assessment;
  }
}
