/*
 * Tab item in the workflow overview that exposes only whether it is selected.
 */
namespace Zallabex.TrainingApp.UI.Workflows
{
    internal interface IWorkflowOverviewTabItem
    {
        #region Properties

        bool Selected { get; }

        #endregion
    }
}
