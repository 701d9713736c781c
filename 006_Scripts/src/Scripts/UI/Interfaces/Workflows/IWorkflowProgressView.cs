/*
 * Progress prompt built on IView that raises RestartProgress or ContinueProgress.
 */
using System;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowProgressView : IView
    {
        #region Public Events

        event Action RestartProgress;
        event Action ContinueProgress;

        #endregion
    }
}
