/*
 * Module selection view. AppendItem adds an entry and returns a non-null IItemView for the caller
 * to fill, and the callback runs when that entry is chosen. Clear removes all entries.
 */
using System;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Equipment
{
    public interface ISystemIntroductionModuleSelectionView : IView
    {
        #region Public Methods

        [NotNull]
        IItemView AppendItem([NotNull] Action whenSelected);

        void Clear();

        #endregion
    }
}
