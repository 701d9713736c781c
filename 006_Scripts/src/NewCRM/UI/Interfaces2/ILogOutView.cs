/*
 * View that raises LogOutRequested when a logout is requested. It does not extend IView.
 */
using System;

namespace Zallabex.TrainingApp.UI
{
    public interface ILogOutView
    {
        #region Public Events

        event Action LogOutRequested;

        #endregion
    }
}
