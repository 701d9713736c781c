/*
 * Raises Invoked, with no data, when a user menu toggle command is triggered.
 */
using System;

namespace Zallabex.TrainingApp.UI
{
    internal interface IUserMenuToggleCommandInvocation
    {
        #region Events

        event Action Invoked;

        #endregion
    }
}
