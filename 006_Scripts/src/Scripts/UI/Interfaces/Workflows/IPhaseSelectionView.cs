/*
 * Phase selection view. AppendItem adds an entry with its own assessment flag and returns a
 * non-null IItemView, and its callback receives a WorkflowState when chosen. Clear removes all
 * entries.
 */
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using System;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IPhaseSelectionView : IView
    {
        #region Public Methods

        [NotNull]
        IItemView AppendItem([NotNull] Action<WorkflowState> whenSelected, bool isAssessmentAvailable);

        void Clear();

        #endregion
    }
}
