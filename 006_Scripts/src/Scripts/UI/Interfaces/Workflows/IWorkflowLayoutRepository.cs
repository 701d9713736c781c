/*
 * Picks the layout for a non-null key and may return null, so callers must check the result.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    internal interface IWorkflowLayoutRepository
    {
        #region Public Methods

        [CanBeNull]
        IWorkflowLayout SelectLayout([NotNull] string layoutKey);

        #endregion
    }
}
