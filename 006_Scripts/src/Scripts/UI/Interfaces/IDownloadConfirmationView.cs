/*
 * Download confirmation dialog that shows available and required memory as whole megabytes and
 * raises Cancel or Confirm.
 */
using System;

namespace Zallabex.TrainingApp.UI
{
    public interface IDownloadConfirmationView : IView
    {
        #region Public Events

        event Action Cancel;
        event Action Confirm;

        #endregion

        #region Public Methods

        void SetAvailableMemory(int megaByte);
        void SetRequiredMemory(int megaByte);

        #endregion
    }
}
