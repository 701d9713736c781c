namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides a method to perform a transition to a main application section.
    /// </summary>
    public interface ICurrentAppSectionSelector
    {
        /// <summary>
        /// Performs a transition to a given section.
        /// </summary>
        /// <param name="section">The section fom transition to.</param>
        void SelectSection(AppSection section);
    }
}
