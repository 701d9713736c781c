/*
 * User menu view that extends IView and raises BackdropClicked.
 */
using System;

namespace Zallabex.TrainingApp.UI
{
    internal interface IUserMenuView : IView
    {
        #region Events

        event Action BackdropClicked;

        #endregion
    }
}
