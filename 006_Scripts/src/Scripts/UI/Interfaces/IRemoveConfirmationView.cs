/*
 * Removal confirmation dialog that shows a non-null translated description of the item and raises
 * Cancel or Confirm.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public interface IRemoveConfirmationView : IView
    {
        #region Public Events

        event Action Cancel;
        event Action Confirm;

        #endregion

        #region Public Methods

        void SetItemDescription([NotNull] IImmediateTranslations text);

        #endregion
    }
}
