/*
 * Shows a single non-null localized text that is passed in through SetText.
 */
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowTextBlockView
    {
        void SetText([NotNull] IImmediateTranslations text);
    }
}
