namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// These are the two ways an interaction counts toward the score.
    /// </summary>
    public interface IAssessmentService
    {
        /// <summary>
        /// Records interaction up to 100% score.
        /// </summary>
        void ReportHotspotInteraction();
        /// <summary>
        /// Immediately records 100% score.
        /// </summary>
        void ReportBackgroundInteraction();
    }
}
