using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Builds the summary asynchronously; the returned observable is never null.
    /// </summary>
    public interface IAssessmentSummaryService
    {
        /// <summary>
        /// Builds an <see cref="AssessmentSummary"/>, containing collected information
        /// about the assessment progress.
        /// </summary>
        /// <returns>A <see cref="AssessmentSummary"/> wrapping the relevant information.</returns>
        [NotNull]
        IObservable<AssessmentSummary> GetSummary();
    }
}
