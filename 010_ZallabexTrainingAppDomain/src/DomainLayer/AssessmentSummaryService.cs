using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
  /// <inheritdoc/>
  public sealed class AssessmentSummaryService : IAssessmentSummaryService
  {
    /// <summary>
    /// The score counter and the time service are only combined when the time summary emits.
    /// </summary>
    [NotNull]
    private readonly IAssessmentScoreCountService _scoreService;
    private readonly IAssessmentSummaryTimeService _timeService;

    /// <summary>
    /// Initializes a new instance of the <see cref="AssessmentSummaryService"/> object.
    /// </summary>
    /// <param name="scoreService"> The <see cref="IAssessmentScoreCountService"/> used for score related events</param>
    /// <param name="timeService"> The <see cref="IAssessmentSummaryTimeService"/> used for time related events</param>
    public AssessmentSummaryService(
        [NotNull] IAssessmentScoreCountService scoreService,
        IAssessmentSummaryTimeService timeService)
    {
      _scoreService = scoreService;
      _timeService = timeService;
    }

    /// <inheritdoc />
    public IObservable<AssessmentSummary> GetSummary()
    {
      return BuildAssessmentSummary();
    }

    [NotNull]
    private IObservable<AssessmentSummary> BuildAssessmentSummary()
    {
      // Points are read at each emission, not when GetSummary is called, so every summary shows
      // the counter's values at that moment.
      return _timeService.GetTimeSummary().Select(CreateSummary);
    }

    [NotNull]
    private AssessmentSummary CreateSummary([NotNull] AssessmentSummaryTime time)
    {
      return new AssessmentSummary(time.Time, _scoreService.CurrentPoints, time.TimeBonus, _scoreService.ReachablePoints, _scoreService.PreviousPoints);
    }
  }
}
