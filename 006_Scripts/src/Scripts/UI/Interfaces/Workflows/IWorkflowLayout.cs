/*
 * Layout that displays a non-null WorkflowSubStep, with or without fading, and can be hidden.
 */
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    internal interface IWorkflowLayout
    {
        #region Public Methods

        void Display([NotNull] WorkflowSubStep subStep, bool fade);

        void Hide();

        #endregion
    }
}
