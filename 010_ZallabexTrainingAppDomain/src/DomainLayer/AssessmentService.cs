/*
 * Connects assessment events to scoring and notifications. Each change of the current sub-step
 * address resets the step score service for the new sub-step, a background interaction lowers the
 * step score, and a hotspot interaction shows the success notification.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
  public sealed class AssessmentService : IAssessmentService, IDisposable
  {
    [NotNull]
    private readonly IAssessmentStepScoreService _stepScoreService;
    [NotNull]
    private readonly IAssessmentNotificationService _notificationService;
    private IDisposable _subscription;

    public AssessmentService(
      [NotNull] ICurrentEntityProvider<WorkflowSubStepAddress> subStepAddressService,
      [NotNull] IAssessmentStepScoreService stepScoreService,
      [NotNull] IAssessmentNotificationService notificationService)
    {
      if (subStepAddressService == null)
      {
        throw new ArgumentNullException(nameof(subStepAddressService));
      }

      _stepScoreService = stepScoreService ?? throw new ArgumentNullException(nameof(stepScoreService));
      _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));

      // The handler is attached here in the constructor, so score resets begin with the first
      // address change after construction.
      subStepAddressService.Changed += HandleStepChange;
    }

    /// <summary>
    /// Only shows the notification; the step score is left unchanged.
    /// </summary>
    public void ReportHotspotInteraction()
    {
      _notificationService.DisplaySuccessNotification();
    }

    /// <summary>
    /// Only lowers the score; no notification is shown for this interaction.
    /// </summary>
    public void ReportBackgroundInteraction()
    {
      _stepScoreService.Reduce();
    }

    public void Dispose()
    {
      _subscription?.Dispose();
      _subscription = null;
    }

    private void HandleStepChange(WorkflowSubStepAddress address)
    {
      _stepScoreService.Reset(address);
    }
  }
}
