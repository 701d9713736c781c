namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Represents a service to navigate to a certain array of legal pages
    /// </summary>
    public interface ILegalPagesReloadTrigger
    {        
        /// <summary>
        /// Navigates to the legal pages
        /// </summary>
        void TriggerReload();
    }
}
