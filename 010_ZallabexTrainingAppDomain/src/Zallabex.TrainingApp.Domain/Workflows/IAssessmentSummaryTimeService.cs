using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// This service is responsible for giving necessary time data for the assessment summary
    /// </summary>
    public interface IAssessmentSummaryTimeService
    {
        /// <summary>
        /// Builds a <see cref="AssessmentSummaryTime" />, containing collected information
        /// about the assessment progress.
        /// </summary>
        /// <returns>A <see cref="AssessmentSummaryTime" /> wrapping the relevant information.</returns>
        IObservable<AssessmentSummaryTime> GetTimeSummary();
    }
}
