/*
 * Sets the phase and step titles from non-null translations.
 */
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowStepInformationView
    {
        #region Public Methods

        void SetPhaseTitle([NotNull] IImmediateTranslations translations);
        void SetStepTitle([NotNull] IImmediateTranslations translations);

        #endregion
    }
}
