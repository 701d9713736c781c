namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides a list of main application sections.
    /// </summary>
    public enum AppSection
    {
        /// <summary>
        /// Other is the zero value, so an unset section reads as Other.
        /// </summary>
        Other = 0,
        Dashboard = 1,
        Equipment = 2,
        WorkflowGuides = 3,
        SitePlanner = 4,
        SampleSiteSelection = 5,
    }
}
