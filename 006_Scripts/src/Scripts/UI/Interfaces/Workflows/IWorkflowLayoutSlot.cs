/*
 * A layout slot that displays a non-null sequence of workflow assets.
 */
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    internal interface IWorkflowLayoutSlot
    {
        #region Public Methods

        void Display([NotNull] IEnumerable<WorkflowAssetBase> assets);

        #endregion
    }
}
