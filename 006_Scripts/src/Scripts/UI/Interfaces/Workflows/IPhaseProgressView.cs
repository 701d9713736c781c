/*
 * Phase progress display that takes a non-null text and a float value.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IPhaseProgressView
    {
        #region Public Methods

        void SetProgressText([NotNull] string text);
        void SetProgressValue(float value);

        #endregion
    }
}
