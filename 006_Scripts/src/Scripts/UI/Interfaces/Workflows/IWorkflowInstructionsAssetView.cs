/*
 * Instruction list view. ShowInstruction shows one translated instruction at an index with an
 * optional indent, a fade-in duration and an InstructionListType, and Clear removes them.
 */
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UnityEngine;
using Color = UnityEngine.Color;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowInstructionsAssetView : IWorkflowAssetView
    {
        #region Public Methods

        void Clear();

        /// <summary>
        /// The fade-in duration is a TimeSpan here, whereas the pop-out view's FadeIn takes a
        /// float.
        /// </summary>
        void ShowInstruction(int index,
          [NotNull] IImmediateTranslations instruction,
          [CanBeNull] string indent,
          System.TimeSpan fadeInDuration, InstructionListType listType);

        #endregion
    }
}
