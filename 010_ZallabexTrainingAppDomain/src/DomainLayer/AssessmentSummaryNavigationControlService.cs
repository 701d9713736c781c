using System;
using UniRx;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
  /// <summary>
  /// This service asks you if you want to leave the facility when u arrive at the 
  /// summary page.
  /// </summary>
  public sealed class AssessmentSummaryNavigationControlService : IWorkflowSubStepNavigationControlService
  {
    /// <summary>
    /// Wraps another control service; only forward navigation is intercepted, and back navigation
    /// and IsLastPhase pass through unchanged.
    /// </summary>
    [NotNull]
    private readonly IWorkflowSubStepNavigationControlService _controlService;
    [NotNull]
    private readonly AssessmentSummaryNavigationInformationService _informationService;
    [NotNull]
    private readonly IUserResponseRequestService<AssessmentSummaryRequest, AssessmentSummaryOption> _requestService;
    [NotNull]
    private readonly IBackNavigationRequestService _backNavigation;

    /// <summary>
    /// Initializes a new instance of the <see cref="AssessmentSummaryNavigationControlService"/> class with the given parameters
    /// </summary>
    /// <param name="controlService">The service, which performs the "Forward" and "Back" functionality</param>
    /// <param name="informationService">The service, which gives the information about whether "Forward" and "Back" should be enabled</param>
    /// <param name="requestService">The service, which is used for asking the user for a response</param>
    /// <param name="backNavigation">The service, which performs the back navigation</param>
    public AssessmentSummaryNavigationControlService(
        [NotNull] IWorkflowSubStepNavigationControlService controlService,
        [NotNull] AssessmentSummaryNavigationInformationService informationService,
        [NotNull] IUserResponseRequestService<AssessmentSummaryRequest, AssessmentSummaryOption> requestService,
        [NotNull] IBackNavigationRequestService backNavigation)
    {
      _controlService = controlService ?? throw new ArgumentNullException(nameof(controlService));
      _informationService = informationService ?? throw new ArgumentNullException(nameof(informationService));
      _requestService = requestService ?? throw new ArgumentNullException(nameof(requestService));
      _backNavigation = backNavigation ?? throw new ArgumentNullException(nameof(backNavigation));
    }

    /// <inheritdoc />
    public void NavigateBack()
    {
      _controlService.NavigateBack();
    }

    /// <inheritdoc />
    public void NavigateForward()
    {
      // At the end of an assessment run, forward opens the summary prompt instead of advancing.
      // Outside an assessment, or before the end, the wrapped service moves forward.
      if (_informationService.CanNavigateToSummary)
      {
        // The subscription is not kept; the reply is handled on the main thread.
        _requestService.RequestResponse(new AssessmentSummaryRequest())
            .ObserveOnMainThread()
            .Subscribe(HandleResponse);
        // Returning here keeps the wrapped NavigateForward from running while the prompt is shown.
        return;
      }

      _controlService.NavigateForward();
    }

    /// <inheritdoc />
    public bool IsLastPhase()
    {
      return _controlService.IsLastPhase();
    }

    /// <summary>
    /// Every reply leads back the same way; the chosen option is not inspected.
    /// </summary>
    private void HandleResponse(AssessmentSummaryOption option)
    {
      _backNavigation.NavigateBack();
    }
  }
}
