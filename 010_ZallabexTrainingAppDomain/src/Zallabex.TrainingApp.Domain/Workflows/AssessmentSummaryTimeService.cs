/*
 * Builds the end-of-phase time summary. The current phase's estimated duration arrives as an
 * observable. When it arrives, the tracker is stopped and the elapsed seconds become a
 * minutes/seconds pair plus a bonus, granted only if the work finished inside the estimate.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="IAssessmentSummaryTimeService" />
    public sealed class AssessmentSummaryTimeService : IAssessmentSummaryTimeService
    {
        [NotNull] private readonly ITimeTrackingService _timeTrackingService;
        [NotNull] private readonly ITimeEstimationService<WorkflowPhase> _estimationService;
        [NotNull] private readonly ICurrentEntityProvider<WorkflowPhase> _phaseProvider;
        /// <summary>
        /// Bonus points given when the elapsed time is below the estimate; otherwise zero is used.
        /// </summary>
        private readonly int _timeBonus;

        /// <inheritdoc />
        public AssessmentSummaryTimeService([NotNull] ITimeTrackingService timeTrackingService,
                                            [NotNull] ITimeEstimationService<WorkflowPhase> estimationService,
                                            [NotNull] ICurrentEntityProvider<WorkflowPhase> phaseProvider,
                                            int timeBonus)
        {
            _timeTrackingService = timeTrackingService;
            _estimationService = estimationService;
            _phaseProvider = phaseProvider;
            _timeBonus = timeBonus;
        }

        /// <inheritdoc />
        public IObservable<AssessmentSummaryTime> GetTimeSummary()
        {
            return BuildTimeSummary();
        }

        private IObservable<AssessmentSummaryTime> BuildTimeSummary()
        {
            // Throws at call time, before any subscription exists, when no phase is current.
            var phase = _phaseProvider.Current ?? throw new InvalidOperationException();
            return _estimationService.GetDuration(phase).ObserveOnMainThread().Select(CreateTimeSummary);
        }

        [NotNull]
        private AssessmentSummaryTime CreateTimeSummary(TimeSpan estimatedDuration)
        {
            // FinishTracking runs when the estimate is delivered, not when GetTimeSummary is
            // called, so the elapsed time is measured at that moment.
            var elapsedTime = _timeTrackingService.FinishTracking();
            return new AssessmentSummaryTime(ExtractTime(elapsedTime), DetermineTimeBonus(estimatedDuration, elapsedTime));
        }

        private int DetermineTimeBonus(TimeSpan duration, float time)
        {
            // The comparison is strictly greater: an estimate of 300 s with 250.5 s elapsed grants
            // the bonus, while exactly 300 s elapsed grants 0.
            return duration.TotalSeconds > time ? _timeBonus : 0;
        }

        private Vector2 ExtractTime(float time)
        {
            // Floors to whole minutes and the remaining whole seconds, so 125.7 s gives (2, 5).
            var minutes = Mathf.FloorToInt(time / 60);
            var seconds = Mathf.FloorToInt(time % 60);
            return new Vector2(minutes, seconds);
        }
    }
}
