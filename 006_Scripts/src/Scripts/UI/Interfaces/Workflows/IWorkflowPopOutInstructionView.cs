/*
 * Pop-out instruction view. SetText sets one translated instruction with its index, optional
 * indent and list type, Show and Hide toggle it, and FadeIn uses a float duration.
 */
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowPopOutInstructionView
    {
        #region Public Methods

        void FadeIn(float duration);
        void Hide();

        void SetText(int index,
          [NotNull] IImmediateTranslations translations,
          [CanBeNull] string indent,
          InstructionListType listType);

        void Show();

        #endregion
    }
}
